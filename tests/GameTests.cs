/*
 * Plays the console game through Program's typed commands and checks the board, the displays and
 * the components the scene holds. Each test starts from a freshly loaded scene. Play feeds
 * comma-separated commands to Program.Step, one frame each, and returns the last screen line,
 * which names the active displays. Shows and RendererAt read what the sprite at a point or a
 * square shows, and Empty checks that nothing is drawn.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]   //die Szene des Stand-ins ist statisch

public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts here with the scene cleared
    /// and rebuilt.
    /// </summary>
    public GameTests()
    {
        Program.StartGame();
    }

    // Getippte Befehle, durch Kommas getrennt; gibt die Anzeigen-Zeile des letzten Bildschirms zurück
    private static string Play(string commands)
    {
        string screen = "";
        // A space after each comma does no harm, because Step drops empty words and trims the line
        // before matching it.
        foreach (string command in commands.Split(','))
        {
            screen = Program.Step(command);
        }
        return screen.Split('\n').Last();
    }

    private static char Shows(float x, float y)
    {
        return Program.Sprite(x, y, '.');
    }

    private static bool Empty()
    {
        // This is also true when the scene holds no renderer at all.
        return Object.FindObjectsOfType<SpriteRenderer>().All(sr => !sr.enabled);
    }

    [Fact]
    public void StartMakesEmptyPointsAndSquaresBetweenTheMarkers()
    {
        Piece[] pieces = Object.FindObjectsOfType<Piece>();
        Square[] squares = Object.FindObjectsOfType<Square>();
        // These are the 8 × 8 points and the 7 × 7 squares between them.
        Assert.Equal(64, pieces.Length);
        Assert.Equal(49, squares.Length);
        Assert.All(pieces, piece => Assert.Equal(new Vector3(piece.i, piece.j, 0), piece.transform.position));
        Assert.All(squares, square => Assert.Equal(new Vector3(square.i + .5f, square.j + .5f, 0), square.transform.position));
        Assert.True(Empty());
        Board board = Program.board;
        GameObject[] markers = { board.topleftPiece, board.botrightPiece, board.topleftSquare, board.botrightSquare };
        Assert.All(markers, marker => Assert.DoesNotContain(marker.transform, Object.FindObjectsOfType<Transform>()));
    }

    [Fact]
    public void ClickPlacesTheMoversPieceAndAnOccupiedPointChangesNothing()
    {
        // The second 2 3 hits an occupied point and leaves White to move, so Black places at 4 4
        // and White is next again.
        Assert.Equal("white to move | undo button", Play("2 3, 2 3, 4 4"));
        Assert.Equal('W', Shows(2, 3));
        Assert.Equal('B', Shows(4, 4));
    }

    [Fact]
    public void DiagonalPairsClaimTheirSquareAndOrthogonalPairsNothing()
    {
        // White's 0 0 and 1 1 lie on a diagonal and claim the square at (.5, .5), and Black's 6 7
        // and 7 6 claim (6.5, 6.5). White's 1 1 and 1 2 lie orthogonally and claim nothing.
        Play("0 0, 6 7, 1 1, 7 6, 1 2");
        Assert.Equal('W', Shows(.5f, .5f));
        Assert.Equal('B', Shows(6.5f, 6.5f));
        Assert.Equal('.', Shows(.5f, 1.5f));
        Assert.Equal('.', Shows(1.5f, 1.5f));
    }

    [Fact]
    public void CuttingTurnsTheSquareAndTheOpponentMovesTwice()
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        // Black's 1 0 and 0 1 cross White's diagonal from 0 0 to 1 1. This turns the square at
        // (.5, .5) black with the cut sound and gives White two moves.
        Assert.Equal("white moves twice | undo button", Play("0 0, 4 4, 1 1, 5 5, 5 4, 1 0, 7 2, 0 1"));
        Assert.Equal('B', Shows(.5f, .5f));
        Assert.Contains("(sound: cut)", output.ToString());
        // White's 4 5 together with 5 4 crosses Black's diagonal from 4 4 to 5 5, so this cut
        // gives Black the double move.
        Assert.Equal("black moves twice | undo button", Play("4 5"));   //Schnitt im Doppelzug
        Assert.Equal('W', Shows(4.5f, 4.5f));
        Assert.Equal("black to move | undo button", Play("3 0"));
        Assert.Equal("white to move | undo button", Play("3 2"));
    }

    [Fact]
    public void TurnDisplayShowsOnlyThePlayerToMove()
    {
        Assert.Equal("white to move", Program.Screen().Split('\n').Last());
        Assert.Equal("black to move | undo button", Play("0 0"));
    }

    [Fact]
    public void UndoTakesBackTheMoveButKeepsASquareTheMoverHeld()
    {
        Play("2 3, 2 2, 3 4, 2 4, 7 7, 3 2, 7 5, 4 3, 0 7, 4 2, 0 5, 3 3");
        // After the undo it is Black's move again and the undo button is hidden.
        Assert.Equal("black to move", Play("undo"));
        Assert.Equal('.', Shows(3, 3));
        Assert.Equal('.', Shows(2.5f, 2.5f));   //neu besetzt
        Assert.Equal('W', Shows(2.5f, 3.5f));   //geschnitten
        Assert.Equal('B', Shows(3.5f, 2.5f));   //schon vorher schwarz
    }

    [Fact]
    public void JoiningTheSidesWinsOrthogonallyOrOverASquareThatCantBeCut()
    {
        Assert.Equal("white to move | undo button", Play("0 7, 0 3, 1 7, 1 3, 2 7, 2 3, 3 7, 3 3, 4 7, 4 3, 5 7, 5 3, 6 7, 7 4, 7 7, 6 4"));
        Assert.Equal("white to move | undo button | BLACK WINS", Play("0 0, 6 3"));
        // A second game is played from a freshly loaded scene.
        Program.StartGame();
        Assert.Equal("black moves twice | undo button | WHITE WINS", Play("0 0, 1 5, 0 1, 0 6, 0 2, 7 0, 0 3, 7 1, 0 4, 7 2, 0 5, 7 3, 1 7, 7 4, 1 6"));
    }

    [Fact]
    public void RestartEmptiesTheBoardAndWhiteMovesOnce()
    {
        Assert.Equal("white to move", Play("0 0, 1 0, 5 5, 0 1, 1 1, restart"));
        Assert.True(Empty());
    }

    [Fact]
    public void SpritesShowOnlyWhereSomethingStandsInWhiteOrDarkGrey()
    {
        Play("0 0, 7 7, 1 1, 6 6");
        Color white = new Color(1f, 1f, 1f);
        Color black = new Color(.2f, .2f, .2f);
        Assert.Equal(white, Program.RendererAt(0, 0).color);
        Assert.Equal(black, Program.RendererAt(7, 7).color);
        Assert.Equal(white, Program.RendererAt(.5f, .5f).color);
        Assert.Equal(black, Program.RendererAt(6.5f, 6.5f).color);
        // The enabled renderers are the four pieces and the two claimed squares.
        Assert.Equal(6, Object.FindObjectsOfType<SpriteRenderer>().Count(sr => sr.enabled));
    }

    [Fact]
    public void LowerObjectsAreDrawnInFront()
    {
        // Row 0 lies below row 1 on the board and must be drawn in front of it.
        Assert.True(Program.RendererAt(3, 0).sortingOrder > Program.RendererAt(3, 1).sortingOrder);
    }

    [Fact]
    public void NewGameLoadsTheSceneWithAFreshBoard()
    {
        Play("0 0");
        Board old = Program.board;
        Assert.Equal("white to move", Play("new"));
        // BuildGameScene reassigns Program.board, so the reload leaves a new Board behind.
        Assert.NotSame(old, Program.board);
        Assert.Equal(64, Object.FindObjectsOfType<Piece>().Length);
        Assert.True(Empty());
    }
}
