/*
 * Holds one piece's id, its values rho, theta, beta, alpha and dBase, an invers flag, and three
 * contacts set through setPoints.
 */
using UnityEngine;

public class Piece
{

    public Contact ptA, ptB, ptC;


    public int id;
    public double rho;
    public double theta;

    public bool invers;
    public double beta, alpha;
    public double dBase;

    public Piece(int id, double rho, double theta, double beta, bool invers)
    {
        this.id = id;
        this.rho = rho;
        this.theta = theta;
        this.beta = beta;
        this.invers = invers;
    }

    public Piece()
    {
        
    }

    public void setPoints(Contact ptA, Contact ptB, Contact ptC)
    {
        this.ptA = ptA;
        this.ptB = ptB;
        this.ptC = ptC;
    }
}
