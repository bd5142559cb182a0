/*
 * Each frame, shows this square's sprite only while hasPiece is set and tints it white or dark
 * grey by isWhite; Board creates the squares and changes both flags.
 */
using UnityEngine;

public class Square : MonoBehaviour
{
    public Board board;
    public int i;
    public int j;
    public bool hasPiece;

    public bool isWhite = true;
    private static Color black = new Color(.2f, .2f, .2f);
    private static Color white = new Color(1f, 1f, 1f);

    private SpriteRenderer sr;

    void Start()
    {
        sr = this.gameObject.GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// Because state is read every frame, Board's changes, including Undo and Restart, appear on
    /// the next frame without a direct call.
    /// </summary>
    void Update()
    {
        if (hasPiece)
        {
            sr.enabled = true;
        }
        else
        {
            sr.enabled = false;
        }
        if (isWhite)
        {
            sr.color = white;
        }
        else
        {
            sr.color = black;
        }
    }
}
