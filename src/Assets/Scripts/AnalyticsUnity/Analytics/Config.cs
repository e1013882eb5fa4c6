using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Structure used in the Config to manage the different pixel ratio on the apparatuses
/// </summary>
public struct pxRatio
{
    public float px_x;
    public float px_y;

    public pxRatio(float x, float y)
    {
        px_x = x;
        px_y = y;
    }

    public override string ToString()
    {
        return "px_x = " + px_x + ", px_y = " + px_y;
    }
}

public class Config
{ 
    public static readonly List<string> m_listDevice = new List<string>();
    public static readonly Dictionary<string, string> m_dictDevice = new Dictionary<string, string>();
    public static readonly Dictionary<string, pxRatio> m_dictDeviceWithDim = new Dictionary<string, pxRatio>(); 
    /// <summary>
    /// We search on the line of the config file the corresponding hardware
    /// </summary>
    /// <returns> True if we have a valid configuration (hardware + pixel ratio), false otherwise.
    /// The maths will be initialize if it exists in the file and the new configuration will be save in PlayerPrefs.</returns>
    public bool config(string configFile)
    {
        // Lowercased, so column 4 must be lowercase to match.
        string m_device = SystemInfo.deviceModel.ToLower();
        bool found = false;
        string[] m_config;
        /*Retuns all configurations known*/
        m_config = configFile.Split('\n');
        pxRatio ratio = new pxRatio();
        /*Checks every configurations to find the one matching the hardward (matching screen density)*/
        foreach (string line in m_config)
        {
            // Lines with fewer than 5 columns are skipped. Columns 2 and 3 must parse as integers,
            // or config throws.
            string[] column = line.Split(';');
            if (column.Length >= 5)
            {
                int width = 0;
                int height = 0;

               
                    width = DisplayMetricsAndroid.WidthPixels;
                    height = DisplayMetricsAndroid.HeightPixels;
                

                bool isSameDim = false;
                // Column 2 is matched against the longer screen side and column 3 against the
                // shorter, so orientation does not matter.
                if (width > height)
                {
                    isSameDim =  width == int.Parse(column[2]) && height == int.Parse(column[3]); 
                }
                else isSameDim = width == int.Parse(column[3]) && height == int.Parse(column[2]);
                
                // The registries are static. Any exception (unparsable ratio, duplicate key on a
                // second call) skips the rest of that line's registration, and the other lines
                // still load.
                if (column.Length > 5)
                {
                    try
                    {
                        if (column[4].Contains("samsung"))
                        {
                            m_dictDevice.Add(column[5], column[4]);
                            ratio = new pxRatio(float.Parse(column[0], CultureInfo.InvariantCulture), float.Parse(column[1], CultureInfo.InvariantCulture));
                            m_dictDeviceWithDim.Add(column[5], ratio);
                            m_listDevice.Add(column[5]);
                        }
                    }
                    catch(System.Exception)
                    {
                    
                    }
                     
                }

                // Only the first matching line is used. The model is matched as a substring of
                // column 4.
                if (!found && column[4].Contains(m_device) && isSameDim)
                {
                    Debug.Log("Detection Algorithm: found valid config for " + m_device + ", height " + float.Parse(column[0], CultureInfo.InvariantCulture) + " width " + float.Parse(column[1], CultureInfo.InvariantCulture));
                    // Column 0 is stored as hauteur and column 1 as largeur. PlayerPrefs.Save is
                    // left to the caller.
                    PlayerPrefs.SetFloat("hauteur_pixel", float.Parse(column[0], CultureInfo.InvariantCulture));
                    PlayerPrefs.SetFloat("largeur_pixel", float.Parse(column[1], CultureInfo.InvariantCulture));
                    found = true;
                }
            }
        }
        return found;
    }

    /// <summary>
    /// Ids 0–9 must stay distinct from -1 (no match) and INVALID_PIECE_ID (-2), both used by
    /// Analyse.
    /// </summary>
    public List<Piece> createPiece()
    {
        List<Piece> pieces_selbenix = new List<Piece>();


        Piece cb = new Piece(0, 34, 90, 0, false);
        Piece r1 = new Piece(1, 34, 72, 216, true);
        Piece a1 = new Piece(2, 42, 108, 0, false);
        Piece a2 = new Piece(3, 38, 99, 350, false);
        Piece m1 = new Piece(4, 34, 108, 325, false);
        Piece r2 = new Piece(5, 42, 90, 180, true);
        Piece m2 = new Piece(6, 46, 81, 2, false);
        Piece r3 = new Piece(7, 42, 72, 187, true);
        Piece j = new Piece(8, 38, 81, 0, false);
        Piece y = new Piece(9, 46, 99, 159, false);

        pieces_selbenix.Add(cb);
        pieces_selbenix.Add(r1);
        pieces_selbenix.Add(a1);
        pieces_selbenix.Add(a2);
        pieces_selbenix.Add(m1);
        pieces_selbenix.Add(r2);
        pieces_selbenix.Add(m2);
        pieces_selbenix.Add(r3);
        pieces_selbenix.Add(j);
        pieces_selbenix.Add(y);

        return pieces_selbenix; 

    }

    /// <summary>
    /// Does not call PlayerPrefs.Save.
    /// </summary>
    public void setConfig(float hauteur, float largeur)
    {
        PlayerPrefs.SetFloat("hauteur_pixel", hauteur);
        PlayerPrefs.SetFloat("largeur_pixel", largeur);
    }
    /// <returns>Returns a list of device comptible for Android</returns>
    public List<string> getListDeviceOnLocal()
    {
        return m_listDevice; 
    }
    /// <returns>Returns a Dictionnary of device comptatible for Android with the key "Deviceversion + "-"+ the dpi of the device
    /// The dictionnary value is the Structure pxRatio that contains the width and height of the device </returns>
    public Dictionary<string, pxRatio> getDictionaryDeviceOnLocal()
    {
        return m_dictDeviceWithDim;
    }

}
