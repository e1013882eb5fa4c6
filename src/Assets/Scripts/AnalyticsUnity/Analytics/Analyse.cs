/*
 * Recognises physical pieces from touch contacts on each call. Touch positions are scaled by
 * per-pixel dimensions, and pairs of contacts about 26 units apart are taken as a piece's base.
 * Each other contact is measured against that base (rho, theta, alpha) and matched to a catalogue.
 * analyse runs the steps in a fixed order: signature tags contacts with the id of the last frame's
 * piece that owns the same finger, analyseIm proposes pieces, verif drops proposals that conflict
 * with those tags and consumes their contacts, and perenne carries over last-frame pieces still
 * touched by the remaining contacts.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Analyse
{
    /// <summary>
    /// Per-pixel scale factors used by PixelToMm; which one applies to x depends on the screen
    /// orientation.
    /// </summary>
    float globalDimensions_largeur;
    float globalDimensions_hauteur;

    /// <summary>
    /// Given to a triangle whose shape lies in the piece range but matches no catalogue entry;
    /// because it differs from -1, analyseIm still keeps it.
    /// </summary>
    public static int INVALID_PIECE_ID = -2;


    /// <summary>
    /// A contact pair counts as a base when its scaled distance is strictly between 23.8 and 28.2;
    /// for example, 27.5 passes and 28.5 fails.
    /// </summary>
    private static float BASE_SIZE = 26f;
    private static float BASE_SIZE_TOLERANCE = 2.2f;
    private static float VALEUR_TOLERANCE_THETA = 4.5f;
    private static float VALEUR_TOLERANCE_RHO = 2f;
    /// <summary>
    /// Used only when no catalogue entry matches, to tell an unknown piece (INVALID_PIECE_ID) from
    /// a triangle that is no piece (-1).
    /// </summary>
    private static double MIN_RHO = 32.0;
    private static double MAX_RHO = 48.0;
    private static double MIN_THETA = 67.5;
    private static double MAX_THETA = 112.5;

    Maths m = new Maths();

    public Analyse(float hauteur, float largeur)
    {   
        globalDimensions_hauteur = hauteur;
        globalDimensions_largeur = largeur;
    }

    public void analyse( ref List<Piece> pieces_trouves_prec, Touch[] input, ref List<Piece> pieces_trouves , List<Piece> pieces_selbenix)
    {
        // Cleared first because perenne appends into it; pieces_trouves_prec is a separate list,
        // so it still holds the last frame's result.
        pieces_trouves.Clear();   

        #region initialisation

        // Must come before matching because verif relies on the contact tags set here.
        List<Contact> points = signature(input, pieces_trouves_prec);


        #endregion
        analyseIm(points, ref pieces_trouves, pieces_selbenix);
        // verif removes the contacts of accepted pieces from points, so perenne below only sees
        // contacts not claimed by a piece found this frame.
        verif(ref pieces_trouves, ref points);

        perenne(ref pieces_trouves, points, pieces_trouves_prec);

       
        // Copied element by element rather than aliased: pieces_trouves is cleared at the start of
        // the next call, which would otherwise empty this list too.
        pieces_trouves_prec.Clear();
        foreach (Piece p in pieces_trouves)
        {
            pieces_trouves_prec.Add(p);
        }
    
    }

    #region Relations entre les points

    public void analyseIm(List<Contact> input, ref List<Piece> pieces_trouves, List<Piece> pieces_selbenix)
    {


        #region initialisation
        Vector2 ptA = new Vector2();
        Vector2 ptB = new Vector2();
        Vector2 ptC = new Vector2();

        Contact ct_a = new Contact();
        Contact ct_b = new Contact();
        Contact ct_c = new Contact();


        #endregion
        // Each unordered pair is visited once; with n contacts that is n(n-1)/2 pairs, and each
        // accepted base is then scanned against all n contacts.
        for (int i = 0; i < input.Count - 1; i++)
        {
            for (int j = i + 1; j < input.Count; j++)
            {

                if (m.getDist(PixelToMm(input[i].t.position), PixelToMm(input[j].t.position)) < (BASE_SIZE + BASE_SIZE_TOLERANCE)
                    && m.getDist(PixelToMm(input[i].t.position), PixelToMm(input[j].t.position)) > (BASE_SIZE - BASE_SIZE_TOLERANCE))
                {
                    // Ordering by x fixes which end is ptB, so theta and alpha are measured from a
                    // consistent side of the base.
                    if (PixelToMm(input[i].t.position).x < PixelToMm(input[j].t.position).x)
                    {
                        ptA = PixelToMm(input[i].t.position);
                        ptB = PixelToMm(input[j].t.position);

                        ct_a = input[i];
                        ct_b = input[j];
                    }
                    else
                    {
                        ptA = PixelToMm(input[j].t.position);
                        ptB = PixelToMm(input[i].t.position);

                        ct_a = input[j];
                        ct_b = input[i];
                    }

                    Piece piece_trouve = new Piece();

                    for (int k = 0; k < input.Count; k++)
                    {

                        // Excludes the base by position value, not index, so any contact at
                        // exactly the same scaled position as A or B is skipped too.
                        if (PixelToMm(input[k].t.position) != ptA && PixelToMm(input[k].t.position) != ptB)
                        {
                            ptC = PixelToMm(input[k].t.position);
                            ct_c = input[k];

                            piece_trouve = testTroisPoints(ptA, ptB, ptC, pieces_selbenix);

                            piece_trouve.setPoints(ct_a,
                                                   ct_b,
                                                   ct_c);

                            // The cap uses integer division: 7 contacts allow at most 2 pieces,
                            // and 2 contacts allow none.
                            if (piece_trouve.id != -1                                                           //si une piece correspondante est trouvée
                                && !pieces_trouves.Contains(piece_trouve)                                       //et que le même resultat n'est pas déjà dans la liste
                                && pieces_trouves.Count < (input.Count / 3)                                     //et que l'on a pas dejà trouvé le max de piece
                                && PoPhy(input, ptA, ptB, ptC))                                                 //et qu'aucun autre point ne se trouve dans le triangle
                            {
                                // Finger ids are stored on the contacts so signature and perenne
                                // can recognise the same fingers on later frames.
                                piece_trouve.ptA.fingId = piece_trouve.ptA.t.fingerId;
                                piece_trouve.ptB.fingId = piece_trouve.ptB.t.fingerId;
                                piece_trouve.ptC.fingId = piece_trouve.ptC.t.fingerId;

                                pieces_trouves.Add(piece_trouve);
                            }
                        }
                    }
                }
            }
        }
    }

    // On définit la superficie du triangle formée par un groupe de trois points puis on estime son type

    public Piece testTroisPoints(Vector2 ptA, Vector2 ptB, Vector2 ptC, List<Piece> pieces_selbenix)
    {

        // Starts as "no piece"; Id may overwrite it.
        Piece piece_trouve = new Piece();
        piece_trouve.id = -1;

        double dBase = m.getDist(ptA, ptB);
        Vector2 center = m.Center(ptA, ptB);
        // Distance from the base midpoint to the third point.
        double rho = m.getDist(center, ptC);
        double theta = m.getTheta(center, ptB, ptC);
        double alpha = m.getAlpha(center, ptB, ptA, ptC);

        Id(ref piece_trouve, rho, theta, pieces_selbenix);


        piece_trouve.dBase = dBase;
        piece_trouve.rho = rho;
        piece_trouve.theta = theta;
        // alpha is corrected by the matched piece's beta; only values below -180 are wrapped, so
        // -200 becomes 160, while values above 180 are left unchanged.
        piece_trouve.alpha = alpha- piece_trouve.beta;

        if (piece_trouve.alpha < -180)
        {
            piece_trouve.alpha += 360;
        }

        return piece_trouve;
    }

    public void Id(ref Piece piece_trouve, double rho_, double theta_, List<Piece> pieces_selbenix)
    {
        // Every catalogue entry is checked and a later match overwrites an earlier one, so when
        // tolerances overlap the last matching entry wins.
        foreach (Piece piece in pieces_selbenix)
        {
            if (Mathf.Abs((float)(rho_ - piece.rho)) < VALEUR_TOLERANCE_RHO &&
                Mathf.Abs((float)(theta_ - piece.theta)) < VALEUR_TOLERANCE_THETA)
            {

                piece_trouve.id = piece.id;
                piece_trouve.beta = piece.beta;
            }
        }
        // For example, rho 40 and theta 95 with no catalogue match give INVALID_PIECE_ID, while
        // rho 50 leaves -1.
        if (piece_trouve.id == -1 &&
                rho_ >= MIN_RHO &&
                rho_ <= MAX_RHO &&
                theta_ >= MIN_THETA &&
                theta_ <= MAX_THETA)
        {
            piece_trouve.id = INVALID_PIECE_ID;
        }
    }

    #endregion


    public Vector2 PixelToMm(Vector2 p)
    {
        // In portrait, x is scaled by largeur and y by hauteur; in any other orientation the two
        // factors are swapped.
        if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
        {
            p.x *= globalDimensions_largeur;
            p.y *= globalDimensions_hauteur;
        }
        else
        {
            p.x *= globalDimensions_hauteur;
            p.y *= globalDimensions_largeur;

        }

        return p;
    }

    public void perenne(ref List<Piece> pieces_trouves, List<Contact> input, List<Piece> p_anciennes)
    {
       
        // Contacts consumed by verif are no longer in input, so a previous piece redetected this
        // frame is not kept again through those fingers.
        foreach (Piece pA in p_anciennes)
        {
            bool foundA = false;
            bool foundB = false;
            bool foundC = false;

            foreach (Contact ct in input)
            {
                if (ct.t.fingerId == pA.ptA.fingId) foundA = true;
                if (ct.t.fingerId == pA.ptB.fingId) foundB = true;
                if (ct.t.fingerId == pA.ptC.fingId) foundC = true;

            }

            // A point whose finger has disappeared gets fingId -1; the piece is kept if at least
            // one of its three fingers is still present.
            if (!foundA) pA.ptA.fingId = -1;
            if (!foundB) pA.ptB.fingId = -1;
            if (!foundC) pA.ptC.fingId = -1;
            
            if (foundA || foundB || foundC)
            {
                pieces_trouves.Add(pA);
            }
        }

    }

    public List<Contact> signature(Touch[] input, List<Piece> p_anciennes)
    {
        List<Contact> cts = new List<Contact>();
        for (int i = 0; i < input.Length; i++ )
        {
            Contact ct = new Contact(input[i], -1);

            cts.Add(ct);
        }

        foreach (Contact ct in cts)
        {
            foreach (Piece pA in p_anciennes)
            {
                // A contact that touches a previous piece gets that piece's id; if several
                // previous pieces share the finger id, the last one wins. Contacts that match none
                // keep -1.
                if (ct.t.fingerId == pA.ptA.fingId || ct.t.fingerId == pA.ptB.fingId || ct.t.fingerId == pA.ptC.fingId)
                {
                    ct.id = pA.id;
                }
            }
        }

        return cts;
    }

    public void verif(ref List<Piece> pieces_trouves , ref List<Contact> input)
    {
        List<Piece> pieces = new List<Piece>();
        foreach (Piece p in pieces_trouves)
        {
            // A piece is kept only if each of its three contacts is untagged (-1) or tagged with
            // this same piece's id, so a contact owned by another piece last frame cannot form a
            // new one.
            if (p.ptA.id == p.id || p.ptA.id == -1)
            {
                if (p.ptB.id == p.id || p.ptB.id == -1)
                {
                    if (p.ptC.id == p.id || p.ptC.id == -1)
                    {
                        pieces.Add(p);
                        input.Remove(p.ptA);
                        input.Remove(p.ptB);
                        input.Remove(p.ptC);
                    }
                }
            }
        }

        pieces_trouves.Clear();
        foreach (Piece p in pieces)
        {
            pieces_trouves.Add(p);
        }
    }

    public bool PoPhy(List<Contact> points, Vector2 ptA, Vector2 ptB, Vector2 ptC)
    {

        bool same = false;

        foreach (Contact ct in points)
        {
            Vector2 pos = PixelToMm(ct.t.position);
            if (pos != ptA && pos != ptB && pos != ptC)
            {
                // Returns false as soon as any contact other than the three corners lies inside
                // the triangle, and true otherwise, including when points holds only the corners.
                same = m.PointInTriangle(pos, ptA, ptB, ptC);
            }
            if (same == true) { return false; }
        }

        return true;
    }

}
