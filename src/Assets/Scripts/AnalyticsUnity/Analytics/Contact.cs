/*
 * Pairs a Unity Touch with an id; fingId is set by neither constructor.
 */
using UnityEngine;

public class Contact
{
    public Touch t;
    public int id;
    public int fingId;
    public Contact(Touch t, int i)
    {
        this.t = t;
        this.id = i;
    }

    public Contact()
    {
       
    }
}
