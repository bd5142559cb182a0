using UnityEngine;

/// <summary>
/// One grid point. It is shown only while hasPiece is set, and its colour is repainted every frame
/// from isWhite.
/// </summary>
public class Piece : MonoBehaviour
{
    public Board board;     //Eigentliches Board
    public int i;           //Position in board[,]
    public int j;           //Position in board[,]
    public bool hasPiece;   //hat eine Spielfigur(en)

    public bool isWhite = true;     //Ist der Chip weiß (true), oder schwarz (false)

    private static Color black = new Color(.2f, .2f, .2f);  //Eigene Farbdefinition
    private static Color white = new Color(1f, 1f, 1f);     //Eigene Farbdefinition

    private SpriteRenderer sr;  //Für den SpriteRenderer

    //Start-Methode
    void Start()
    {
        sr = this.gameObject.GetComponent<SpriteRenderer>();    //holt das SpriteRenderer-Objekt des Chips
    }

    //Updatemethode
    void Update()
    {
        if (hasPiece)
        {
            sr.enabled = true;      //zeige es an
        }
        else
        {
            sr.enabled = false;     //wird ausgeblendet
        }
        if (isWhite) //Farbgebung
        {
            sr.color = white;       //Weiß
        }
        else
        {
            sr.color = black;       //Schwarz
        }
    }

    /// <summary>
    /// Hiding the sprite does not disable the collider, so empty points still receive clicks.
    /// </summary>
    void OnMouseDown()  //Wenn angeklickt
    {
        board.Clicked(this.i, this.j);
    }
}
