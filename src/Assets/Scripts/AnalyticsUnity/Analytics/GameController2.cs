/*
 * Each frame, hands the current touches to an Analyse object, which updates the found pieces by
 * matching them against the pieces built from the config. The screen height and width used to
 * build Analyse come from PlayerPrefs. When either key is missing, the config text is parsed first
 * and the values are then read from PlayerPrefs. Update does nothing until InitializeAnalyse or
 * tryToUnlock has run. Desinit drops the analyser and the stored dimensions.
 */
using System.Collections.Generic;
using UnityEngine;
 
public class GameController2 : MonoBehaviour
{
    Analyse analyse;

    #region configuration variables

    private Config conf = new Config();
    public TextAsset configFile;

    float globalDimensions_hauteur;
    float globalDimensions_largeur;

    #endregion

    #region found pieces

    int nb_;
    Touch[] ptTouchs;
    List<Piece> pieces_selbenix;
    List<Piece> pieces_trouves;
    List<Piece> pieces_trouves_prec;

    #endregion
    #region initialization
    bool m_isInitialized = false;

    #endregion
    // Use this for initialization
    void Start()
    {
        pieces_trouves = new List<Piece>();
        pieces_trouves_prec = new List<Piece>();
        if (!PlayerPrefs.HasKey("hauteur_pixel") || !PlayerPrefs.HasKey("largeur_pixel"))
        {
            // After a successful parse, the dimensions are read back. If the keys are still
            // absent, GetFloat returns 0 and InitializeAnalyse below leaves the controller
            // uninitialised.
            if( conf.config(configFile.text) )
            {
                globalDimensions_hauteur = PlayerPrefs.GetFloat("hauteur_pixel");
                globalDimensions_largeur = PlayerPrefs.GetFloat("largeur_pixel");
                PlayerPrefs.Save();
            }
        }
        else
        {
            globalDimensions_hauteur = PlayerPrefs.GetFloat("hauteur_pixel");
            globalDimensions_largeur = PlayerPrefs.GetFloat("largeur_pixel");
        }
        InitializeAnalyse(globalDimensions_hauteur, globalDimensions_largeur);
        pieces_selbenix = conf.createPiece();
    }

    #region detection

    public void InitializeAnalyse(float height, float width)
    {
        // Zero or negative sizes leave m_isInitialized false, so Update keeps skipping analysis.
        if(height > 0 && width > 0)
        {
            analyse = new Analyse(height, width);
            PlayerPrefs.SetFloat("hauteur_pixel", height);
            PlayerPrefs.SetFloat("largeur_pixel", width);
            m_isInitialized = true;
        }
    }

    public bool IsInitialized()
    {
        return m_isInitialized;
    }

    void Update()
    {
        if(m_isInitialized)
        {
            acNbPt();
            // Both found-piece lists are passed by ref, so Analyse may replace either one.
            // GetFoundPieces returns whatever pieces_trouves holds after this call.
            analyse.analyse(ref pieces_trouves_prec, ptTouchs, ref pieces_trouves , pieces_selbenix);
        }
    }

    /// <summary>
    /// Counts touches that are not Canceled or Ended into nb_. It then stores every touch for the
    /// analyser, ended ones included.
    /// </summary>
    private void acNbPt()
    {
        int i = 0;
        foreach (Touch t in Input.touches)
        {
            if (t.phase != TouchPhase.Canceled && t.phase != TouchPhase.Ended)
            {
                i++;
            }
        }
        nb_ = i;
        ptTouchs = Input.touches;
    }

    public List<Piece> GetFoundPieces()
    {
        return pieces_trouves;
    }

    public List<string> getListDeviceOnLocal()
    {
        return conf.getListDeviceOnLocal();
    }

    public Dictionary<string, pxRatio> getDictionaryDeviceOnLocal()
    {
        Dictionary<string, pxRatio> m_dictDevice = conf.getDictionaryDeviceOnLocal();
        // An empty dictionary triggers a parse of the config file, followed by a second lookup.
        if(m_dictDevice.Count == 0)
        {
            conf.config(configFile.text);
            m_dictDevice = conf.getDictionaryDeviceOnLocal();
        }
        return m_dictDevice;
    }

    public void tryToUnlock(float height, float width)
    {
        // Unlike InitializeAnalyse, this skips the positive-size check.
        analyse = new Analyse(height, width);
        PlayerPrefs.SetFloat("hauteur_pixel", height);
        PlayerPrefs.SetFloat("largeur_pixel", width);
        m_isInitialized = true;
    }

    /// <summary>
    /// The key deletions are saved at once, so the next Start reparses the config file.
    /// </summary>
    public void Desinit()
    {
        analyse = null;
        PlayerPrefs.DeleteKey("hauteur_pixel");
        PlayerPrefs.DeleteKey("largeur_pixel");
        PlayerPrefs.Save();
        m_isInitialized = false;
    }

    #endregion
    
}
