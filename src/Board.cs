using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds an 8x8 grid of pieces and the 7x7 squares between them. Square [a,b] has the pieces [a,b],
/// [a+1,b], [a,b+1] and [a+1,b+1] as its corners.
/// </summary>
public class Board : MonoBehaviour
{
    public GameObject piecePrefab;
    public GameObject squarePrefab;
    public GameObject topleftPiece;
    public GameObject topleftSquare;
    public GameObject botrightPiece;
    public GameObject botrightSquare;
    public GameObject singleWhite;
    public GameObject singleBlack;
    public GameObject doubleWhite;
    public GameObject doubleBlack;

    private Piece[,] pieces;
    private Square[,] squares;

    private bool doubleplay;

    // Undo-Variablen
    private bool canUndo;
    private Piece lastPlacedPiece;
    private List<Square> lastPlacedSquare;
    private List<Square> lastCutSquare;
    private bool undoWasWhite;
    private bool undoWasDouble;
    public GameObject undoButton;

    public GameObject whiteWins;
    public GameObject blackWins;

    //SOUND
    public AudioClip[] placeSound;
    public AudioClip[] cutSound;
    AudioSource asrc;

    // Use this for initialization
    void Start()
    {
        // i runs along x from the topleft marker to the botright marker. j runs the other way: j=0
        // takes the y of botright and j=7 the y of topleft.
        asrc = this.gameObject.GetComponent<AudioSource>();
        pieces = new Piece[8, 8];   //Array, das an der Stelle [i][j] ein Chipobjekt speichert
        squares = new Square[7, 7];

        //Pieces erstellen und im Array abspeichern
        float x = topleftPiece.transform.position.x;
        float y = topleftPiece.transform.position.y;
        float xend = botrightPiece.transform.position.x;
        float yend = botrightPiece.transform.position.y;
        int size = 8;
        for (int i = 0; i < size; i++)
        {
            for (int j = 0; j < size; j++)
            {
                // Points are spaced evenly between the two markers. With x=-3.5 and xend=3.5 the
                // step is 7/7=1, so i=2 lands at -1.5.
                float xnew = x + (xend - x) / (size - 1) * i;
                float ynew = yend + (y - yend) / (size - 1) * j;
                GameObject obj = (GameObject)Instantiate(piecePrefab, new Vector3(xnew, ynew, 0), Quaternion.identity);
                pieces[i, j] = obj.GetComponent<Piece>();
                pieces[i, j].i = i;
                pieces[i, j].j = j;
                pieces[i, j].board = this;
            }
        }

        //Squares erstellen und im Array abspeichern
        x = topleftSquare.transform.position.x;
        y = topleftSquare.transform.position.y;
        xend = botrightSquare.transform.position.x;
        yend = botrightSquare.transform.position.y;
        size = 7;
        for (int i = 0; i < size; i++)
        {
            for (int j = 0; j < size; j++)
            {
                float xnew = x + (xend - x) / (size - 1) * i;
                float ynew = yend + (y - yend) / (size - 1) * j;
                GameObject obj = (GameObject)Instantiate(squarePrefab, new Vector3(xnew, ynew, 0), Quaternion.identity);
                squares[i, j] = obj.GetComponent<Square>();
                squares[i, j].i = i;
                squares[i, j].j = j;
                squares[i, j].board = this;
            }
        }

        // The markers only supply the corner positions and are not read again once the grids are
        // built.
        Destroy(topleftPiece);
        Destroy(topleftSquare);
        Destroy(botrightPiece);
        Destroy(botrightSquare);
    }

    // Undo-Methode
    public void Undo()
    {
        // Only valid after a placement in Clicked has filled the saved fields. canUndo is cleared
        // so a move can be taken back only once.
        canUndo = false;
        this.isWhite = undoWasWhite;
        this.doubleplay = undoWasDouble;
        lastPlacedPiece.hasPiece = false;
        // Squares the mover already owned before the move are in neither list, so they keep their
        // state.
        foreach (Square sq in lastPlacedSquare)
        {
            sq.hasPiece = false;
        }
        foreach (Square sq in lastCutSquare)
        {
            sq.hasPiece = true;
            // isWhite is already the restored mover here, so cut squares go back to the opponent's
            // colour.
            sq.isWhite = !isWhite;
        }
    }

    public void Clicked(int i, int j)
    {
        // A click on an occupied point changes nothing but still runs the win checks below.
        if (!pieces[i, j].hasPiece)
        {
            asrc.PlayOneShot(placeSound[UnityEngine.Random.Range(0, placeSound.Length)]);
            canUndo = true;
            // Snapshot taken before the turn state changes below.
            undoWasWhite = isWhite;
            undoWasDouble = doubleplay;
            lastPlacedPiece = pieces[i, j];
            lastPlacedSquare = new List<Square>();
            lastCutSquare = new List<Square>();

            pieces[i, j].hasPiece = true;
            pieces[i, j].isWhite = isWhite;
            // The mover's colour must be captured before the turn flips, because the square loop
            // and the cut check use it.
            bool currentIsWhite = this.isWhite;
            // The second move of a double turn keeps the same player and uses up the bonus.
            if (doubleplay)
            {
                doubleplay = false;
            }
            else
            {
                this.isWhite = !this.isWhite;
            }

            //Points, which square-edges need to be checked
            Vector2[] neighbour = new Vector2[4];
            Vector2[] square = new Vector2[4];
            // For each k, neighbour[k] is a diagonal piece and square[k] the square between it and
            // this piece. For i=3, j=4: k=0 gives piece (2,3) and square (2,3), and k=3 gives
            // piece (4,5) and square (3,4).
            neighbour[0] = new Vector2(i - 1, j - 1);
            neighbour[1] = new Vector2(i - 1, j + 1);
            neighbour[2] = new Vector2(i + 1, j - 1);
            neighbour[3] = new Vector2(i + 1, j + 1);
            square[0] = new Vector2(i - 1, j - 1);
            square[1] = new Vector2(i - 1, j);
            square[2] = new Vector2(i, j - 1);
            square[3] = new Vector2(i, j);
            bool cut = false;

            //Check for each square
            for (int k = 0; k < 4; k++)
            {
                // Once the neighbour is within 0..7, the square index is the smaller coordinate on
                // each axis, so it stays within 0..6.
                if (neighbour[k].x >= 0 && neighbour[k].x <= 7 && neighbour[k].y >= 0 && neighbour[k].y <= 7 && pieces[(int) neighbour[k].x, (int) neighbour[k].y].hasPiece
                    && pieces[(int) neighbour[k].x, (int) neighbour[k].y].isWhite == currentIsWhite)    //valid points and chip at edge and chip-color is correct
                {
                    if (squares[(int) square[k].x, (int) square[k].y].hasPiece && squares[(int) square[k].x, (int) square[k].y].isWhite != currentIsWhite)     //cutting
                    {
                        cut = true;
                        lastCutSquare.Add(squares[(int) square[k].x, (int) square[k].y]);
                        asrc.PlayOneShot(cutSound[UnityEngine.Random.Range(0, cutSound.Length)]);
                    }
                    // This must be tested before the square is marked as held a few lines below.
                    if (!squares[(int) square[k].x, (int) square[k].y].hasPiece)    //nur neu besetzte Squares werden beim Undo geleert
                    {
                        lastPlacedSquare.Add(squares[(int) square[k].x, (int) square[k].y]);
                    }
                    squares[(int)square[k].x, (int)square[k].y].hasPiece = true;
                    squares[(int) square[k].x, (int) square[k].y].isWhite = currentIsWhite;
                    asrc.PlayOneShot(placeSound[UnityEngine.Random.Range(0, placeSound.Length)]);
                }
            }
            // A cut hands the mover another two-move turn, overriding the flip or flag clearing
            // above. A cut made during a second move grants a fresh pair.
            if (cut)
            {
                doubleplay = true;
                this.isWhite = !currentIsWhite;
            }
        }

        //Win-Checks
        if (CheckBlackWin())
        {
            blackWins.SetActive(true);
        }
        if (CheckWhiteWin())
        {
            whiteWins.SetActive(true);
        }
    }

    // Methode um zu überprüfen ob ein Square zweier weißer oder schwarzer Spielsteine geschnitten werden kann, oder ob das andere Paar den Square besitzt, dies
    // diese also nicht schneiden kann.
    private bool cuttableSquare(int i, int j)
    {
        // Needs i and j within 0..6, as it reads the pieces at i+1 and j+1. Returns true when some
        // diagonal pair of corners has an empty point and no piece of the square owner's colour,
        // so that pair could still be completed across the square.
        bool white = squares[i, j].isWhite;
        List<List<Piece>> piecelist = new List<List<Piece>>();
        List<Piece> pieceslist1 = new List<Piece>();
        pieceslist1.Add(pieces[i, j]);
        pieceslist1.Add(pieces[i + 1, j + 1]);
        List<Piece> pieceslist2 = new List<Piece>();
        pieceslist2.Add(pieces[i + 1, j]);
        pieceslist2.Add(pieces[i, j + 1]);
        piecelist.Add(pieceslist1);
        piecelist.Add(pieceslist2);
        foreach (List<Piece> list in piecelist)
        {
            bool empty = false;
            bool inwhite = false;
            foreach (Piece piece in list)
            {
                if (!piece.hasPiece)
                {
                    empty = true;
                }
                if (piece.hasPiece && piece.isWhite == white)
                {
                    inwhite = true;
                }
            }
            if (empty && !inwhite)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// White moves first, and Restart sets this back.
    /// </summary>
    private bool isWhite = true;

    //UI
    void Update()   //Undo-Button lässt sich nach erstem Zug sehen
    {
        // Runs every frame, so the button follows canUndo without extra calls.
        if (canUndo)    //erster Zug gemacht
        {
            undoButton.SetActive(true);
        }
        else
        {
            undoButton.SetActive(false);
        }
        //Was du spielen kannst; muss auf Frame-Basis sein, ansonsten wird's beim Ausführen nicht alles richtig dargestellt
        ShowWhatCanPlay();
    }

    void ShowWhatCanPlay()  //zeigt an, was man spielen kann
    {
        //zuerst alle Anzeigen ausstellen
        singleWhite.SetActive(false);
        singleBlack.SetActive(false);
        doubleWhite.SetActive(false);
        doubleBlack.SetActive(false);

        //Aktuelle/s Anzeigen einschalten
        if (doubleplay)
        {
            if (isWhite)
            {
                doubleWhite.SetActive(true);
            }
            else
            {
                doubleBlack.SetActive(true);
            }
        }
        else 
        {
            if (isWhite)
            {
                singleWhite.SetActive(true);
            }
            else
            {
                singleBlack.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Black must link row i=0 to row i=7. Each round grows the connected set by one step: either
    /// diagonally across a black square that cuttableSquare rejects, or to an orthogonally adjacent
    /// black piece. It returns true as soon as a newly found piece lies in row 7.
    /// </summary>
    bool CheckBlackWin()    //Wenn Schwarz gewonnen hat
    {
        List<Piece> connected = new List<Piece>();    //Schwarze Pieces in erster Zeile
        for (int i = 0; i<8; i++)   //erste Zeile wird als erstes geprüft
        {
            if (!pieces[0,i].isWhite && pieces[0, i].hasPiece)     //wo Schwarze Chips sind in i-ter Position
            {
                connected.Add(pieces[0,i]);
            }
        }

        // Each round reaches one step further, so a chain needing more than 60 steps from row 0 is
        // not found.
        for (int i = 0; i < 60; i++)   //Max 60 Checks (Besser als while-Schleife, die CPU blockt; Gewisser Wert (z.B.; 10) reicht ANSCHEINEND nicht aus)
        {
            List<Piece> found = new List<Piece>();    //Alle Pieces, die gefunden wurden, um an zwei Chips dran zu sein, welche auch der richtigen Farbe entsprechen
            foreach (Piece piece in connected)
            {
                int b = piece.i;
                int c = piece.j;
                //Points, which square-edges need to be checked
                Vector2[] neighbor = new Vector2[4];
                Vector2[] square = new Vector2[4];
                neighbor[0] = new Vector2(b - 1, c - 1);
                neighbor[1] = new Vector2(b - 1, c + 1);
                neighbor[2] = new Vector2(b + 1, c - 1);
                neighbor[3] = new Vector2(b + 1, c + 1);
                square[0] = new Vector2(b - 1, c - 1);
                square[1] = new Vector2(b - 1, c);
                square[2] = new Vector2(b, c - 1);
                square[3] = new Vector2(b, c);
                //Vecotr2-Punkte, die die angrenzenden Pieces angeben (in einem Achsenabschnitt von 1 und in einem Quadranten)
                Vector2[] neigh = new Vector2[4];
                // Orthogonal neighbours are joined directly, with no square condition.
                neigh[0] = new Vector2(b, c -1);
                neigh[1] = new Vector2(b, c + 1);
                neigh[2] = new Vector2(b - 1, c);
                neigh[3] = new Vector2(b + 1, c);

                //Check for each square
                for (int k = 0; k < 4; k++)
                {        
                    if (neighbor[k].x >= 0 && neighbor[k].x <= 7 && neighbor[k].y >= 0 && neighbor[k].y <= 7 && pieces[(int) neighbor[k].x, (int) neighbor[k].y].hasPiece
                    && !pieces[(int) neighbor[k].x, (int) neighbor[k].y].isWhite)    //valid points and chip at edge and chip-color is correct
                    {
                        // A diagonal link counts only when the square between the two pieces is
                        // black.
                        if (squares[(int) square[k].x, (int) square[k].y].hasPiece && !squares[(int) square[k].x, (int) square[k].y].isWhite)
                        {
                            if (!cuttableSquare((int) square[k].x, (int) square[k].y))    //cutting
                            {
                                if (!connected.Contains(pieces[(int)neighbor[k].x, (int)neighbor[k].y]))
                                {
                                    found.Add(pieces[(int)neighbor[k].x, (int)neighbor[k].y]);
                                    if((int) neighbor[k].x == 7)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
                foreach (Vector2 neig in neigh)
                {
                    if (neig.x >= 0 && neig.x <= 7 && neig.y >= 0 && neig.y <= 7 && pieces[(int)neig.x, (int)neig.y].hasPiece
                    && !pieces[(int)neig.x, (int)neig.y].isWhite)    //valid points and chip at edge and chip-color is correct
                    {
                        if (!connected.Contains(pieces[(int)neig.x, (int)neig.y]))
                        {
                            found.Add(pieces[(int)neig.x, (int)neig.y]);
                            if ((int)neig.x == 7)
                            {
                                return true;
                            }
                        }                       
                    }
                }
            }
            // Found pieces join only after the round, so they are expanded in the next round.
            foreach (Piece piece in found)
            {
                connected.Add(piece);
            }
        }
        return false;
    }
    
    /// <summary>
    /// Mirrors CheckBlackWin on the other axis: white must link column j=0 to column j=7.
    /// </summary>
    bool CheckWhiteWin()    //Wenn Weiß gewonnen hat
    {
        List<Piece> connected = new List<Piece>();    //Weiße Pieces in erster Zeile
        for (int i = 0; i < 8; i++)   //erste Zeile wird als erstes geprüft
        {
            if (pieces[i,0].isWhite && pieces[i, 0].hasPiece)     //wo Weiße Chips sind in i-ter Position
            {
                connected.Add(pieces[i,0]);
            }
        }

        for (int i = 0; i < 60; i++)   //Max 60 Checks (Besser als while-Schleife, die CPU blockt; Gewisser Wert (z.B.; 10) reicht ANSCHEINEND nicht aus)
        {
            List<Piece> found = new List<Piece>();    //Alle Pieces, die gefunden wurden, um an zwei Chips dran zu sein, welche auch der richtigen Farbe entsprechen
            foreach (Piece piece in connected)
            {
                int b = piece.i;
                int c = piece.j;
                //Points, which square-edges need to be checked
                Vector2[] neighbor = new Vector2[4];
                Vector2[] square = new Vector2[4];
                neighbor[0] = new Vector2(b - 1, c - 1);
                neighbor[1] = new Vector2(b - 1, c + 1);
                neighbor[2] = new Vector2(b + 1, c - 1);
                neighbor[3] = new Vector2(b + 1, c + 1);
                square[0] = new Vector2(b - 1, c - 1);
                square[1] = new Vector2(b - 1, c);
                square[2] = new Vector2(b, c - 1);
                square[3] = new Vector2(b, c);
                //Vecotr2-Punkte, die die angrenzenden Pieces angeben (in einem Achsenabschnitt von 1 und in einem Quadranten)
                Vector2[] neigh = new Vector2[4];
                neigh[0] = new Vector2(b, c - 1);
                neigh[1] = new Vector2(b, c + 1);
                neigh[2] = new Vector2(b - 1, c);
                neigh[3] = new Vector2(b + 1, c);

                //Check for each square
                for (int k = 0; k < 4; k++)
                {
                    if (neighbor[k].x >= 0 && neighbor[k].x <= 7 && neighbor[k].y >= 0 && neighbor[k].y <= 7 && pieces[(int)neighbor[k].x, (int)neighbor[k].y].hasPiece
                    && pieces[(int)neighbor[k].x, (int)neighbor[k].y].isWhite)    //valid points and chip at edge and chip-color is correct
                    {
                        if (squares[(int)square[k].x, (int)square[k].y].hasPiece && squares[(int)square[k].x, (int)square[k].y].isWhite)
                        {
                            if (!cuttableSquare((int)square[k].x, (int)square[k].y))    //cutting
                            {
                                if (!connected.Contains(pieces[(int)neighbor[k].x, (int)neighbor[k].y]))
                                {
                                    found.Add(pieces[(int)neighbor[k].x, (int)neighbor[k].y]);
                                    if ((int)neighbor[k].y == 7)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
                foreach (Vector2 neig in neigh)
                {
                    if (neig.x >= 0 && neig.x <= 7 && neig.y >= 0 && neig.y <= 7 && pieces[(int)neig.x, (int)neig.y].hasPiece
                    && pieces[(int)neig.x, (int)neig.y].isWhite)    //valid points and chip at edge and chip-color is correct
                    {
                        if (!connected.Contains(pieces[(int)neig.x, (int)neig.y]))
                        {
                            found.Add(pieces[(int)neig.x, (int)neig.y]);
                            if ((int)neig.y == 7)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            foreach (Piece piece in found)
            {
                connected.Add(piece);
            }
        }
        return false;
    }

    public void Restart()   //Zurücksetzen des Spielfelds
    {
        // Piece and square colours are left as they are. With hasPiece false they are hidden, and
        // the win checks skip them.
        this.isWhite = true;
        this.doubleplay = false;
        this.canUndo = false;

        foreach (Piece piece in pieces)
        {
            piece.hasPiece = false;
        }
        foreach (Square square in squares)
        {
            square.hasPiece = false;
        }
    }
}
