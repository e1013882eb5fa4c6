/*
 * Each frame, fetches the found pieces from the GameController2 and plays the matching
 * PieceReaction for each piece id not present in the previous frame. Start builds the reaction
 * table and audio component, and raises the id limit from 3 to 9 when VersionManager reports
 * unlocked.
 */
using UnityEngine;
using System.Collections.Generic;
using Selbenix.Framework.Audio;
using Selbenix.Framework;
using Selbenix.Framework.Interface;

public class DummyActivity : DisplayedScreen
{

    private List<Piece> m_previouslyFoundPieces;
    private PieceReaction [] m_pieceReactions;
    private LocalizedAudioResource m_localizedAudio;
	public UILabel m_label;
	/// <summary>
	/// Highest piece id allowed to react; ids above it are skipped.
	/// </summary>
	private int m_limit = 3;

	public static GameObject s_image = null;

    // Use this for initialization
    void Start()
    {
        m_previouslyFoundPieces = new List<Piece>();
        m_pieceReactions = PieceReaction.getPieceReactions();
        m_localizedAudio = gameObject.AddComponent<LocalizedAudioResource>();
		if (((VersionManager)FindObjectOfType (typeof(VersionManager))).IsUnlocked())
		{
			m_label.text = "Full version";
			m_limit = 9;
		}
    }

    // Update is called once per frame
    void Update()
    {
        List<Piece> currentPieces = ((GameController2) FindObjectOfType(typeof(GameController2))).GetFoundPieces();
        UpdatePieces(currentPieces);
    }

    void UpdatePieces(List<Piece> found)
    {
        foreach (Piece p in found)
        {
            // A piece that stays found doesn't retrigger, but one that disappears and returns
            // does.
            if (!ContainsPiece(m_previouslyFoundPieces, p))
            {
                PieceReaction pr = GetPieceReaction(p.id);
				if (pr != null && p.id <= m_limit)
                    pr.OnDetect(p, m_localizedAudio);
            }
        }
        // Replacing the snapshot each frame means only newly arrived ids react.
        m_previouslyFoundPieces.Clear();
        m_previouslyFoundPieces.AddRange(found);
    }
    /// <summary>
    /// Linear search by id: the first match wins, and null means no reaction.
    /// </summary>
    PieceReaction GetPieceReaction(int id)
    {
        foreach (PieceReaction pr in m_pieceReactions)
        {
            if (pr.GetId() == id)
                return pr;
        }
        return null;
    }
    bool ContainsPiece(List<Piece> list, Piece element)
    {
        foreach (Piece p in list)
        {
            if (p.id == element.id)
                return true;
        }
        return false;
    }
}
