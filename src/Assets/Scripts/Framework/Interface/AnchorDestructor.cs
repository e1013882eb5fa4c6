/*
 * Removes this object's UIAnchor, then this component itself, during the first Update.
 */
using UnityEngine;

public class AnchorDestructor : MonoBehaviour
{
    void Update()
    {
        UIAnchor anchor = gameObject.GetComponent<UIAnchor>();
        Destroy(anchor);
        Destroy(this);
    }
}
