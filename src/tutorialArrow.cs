/*
 * Shows an arrow on one of four sides of a target and points it at that target, or hides it.
 * startBouncing plays the lock-on sound only when the arrow was hidden or the target differs from
 * the one in prevObject. It then shows the arrow and its parent, moves the parent last among its
 * siblings, and takes the gap size from the target's RectTransform rect, its renderer bounds, or
 * the offset alone.
 */
using UnityEngine;

public class tutorialArrow : MonoBehaviour
{
    public enum arrowPosition
    {
        top = 0,
        bottom = 1,
        left = 2,
        right = 3
    }

    private GameObject prevObject;

    public void startBouncing(GameObject _target, arrowPosition _direction, Vector2 _offset)
    {
        if (!gameObject.activeInHierarchy || prevObject != _target)
        {
            soundManager.play("sfx_tutorial_lock-on");
        }

        prevObject = _target;

        gameObject.SetActive(true);
        transform.parent.SetAsLastSibling();
        if (!transform.parent.gameObject.activeInHierarchy)
        {
            transform.parent.gameObject.SetActive(true);
        }
        
        // The offset is added to the target size here and also used across the other axis below.
        float height = 0, width = 0;
        if (_target.GetComponent<RectTransform>() != null)
        {
            height = _target.GetComponent<RectTransform>().rect.height + _offset.y;
            width = _target.GetComponent<RectTransform>().rect.width + _offset.x;
        }
        else if (_target.GetComponent<Renderer>() != null)
        {
            height = _target.GetComponent<Renderer>().bounds.size.y + _offset.y;
            width = _target.GetComponent<Renderer>().bounds.size.x + _offset.x;
        }
        else
        {
            height = _offset.y;
            width = _offset.x;
        }

        if (_direction == arrowPosition.top)
        {
            // The arrow sits half the height above the target, scaled by the arrow's own scale.
            // For example, a rect height of 100, offset y of 20 and scale 0.01 give (120 / 2) ×
            // 0.01 = 0.6.
            transform.position = _target.transform.position + Vector3.Scale(transform.lossyScale, new Vector3(_offset.x, height/2, 0));
            transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
        else if (_direction == arrowPosition.bottom)
        {
            transform.position = _target.transform.position - Vector3.Scale(transform.lossyScale, new Vector3(_offset.x, height/2, 0));
            // The z rotations are 0 for top, 180 for bottom, 270 for right and 90 for left.
            transform.localRotation = Quaternion.Euler(0, 0, 180);
        }
        else if (_direction == arrowPosition.right)
        {
            transform.position = _target.transform.position + Vector3.Scale(transform.lossyScale, new Vector3(width/2, _offset.y, 0));
            transform.localRotation = Quaternion.Euler(0, 0, 270);
        }
        else if (_direction == arrowPosition.left)
        {
            transform.position = _target.transform.position - Vector3.Scale(transform.lossyScale, new Vector3(width/2, _offset.y, 0));
            transform.localRotation = Quaternion.Euler(0, 0, 90);
        }
    }

    public void endBouncing()
    {
        // Only the arrow is hidden; its parent stays active and prevObject is kept.
        gameObject.SetActive(false);
    }
}
