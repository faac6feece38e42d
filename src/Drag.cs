using UnityEngine;

/// <summary>
/// Makes its object follow the pointer, mouse or finger, while the player holds it; z stays as it is.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class Drag : MonoBehaviour {

    private Vector3 offset;

    void OnMouseDown()
    {
        offset = transform.position - pointerPosition();
    }

    void OnMouseDrag()
    {
        Vector3 target = pointerPosition() + offset;
        transform.position = new Vector3(target.x, target.y, transform.position.z);
    }

    private Vector3 pointerPosition()
    {
        return Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }
}
