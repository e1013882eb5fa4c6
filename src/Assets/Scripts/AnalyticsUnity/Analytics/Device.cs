/*
 * Holds a device name with its height and width in pixels, which can be reset later without
 * touching the name.
 */
using UnityEngine;

public class Device
{
    public float hauteur_pixel;
    public float largeur_pixel;
    public string nom;

    public Device(float hauteur, float largeur, string nom)
    {
        largeur_pixel = largeur;
        hauteur_pixel = hauteur;
        this.nom = nom;
    }

    public Device()
    {
       
    }

    /// <summary>
    /// Takes width first, the reverse of the constructor's height-then-width order.
    /// </summary>
    public void setDevice(float largeur, float hauteur)
    {
        largeur_pixel = largeur;
        hauteur_pixel = hauteur;
    }
}
