// Example host: does Unity's part for the scripts in src/ (the game scene's objects, the frame loop, clicks and buttons) in the console.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// The same name is the builder's key in buildSettings and the scene that the new game button's
    /// SceneLoader loads, so pressing that button runs BuildGameScene again.
    /// </summary>
    public const string gameScene = "Game";
    /// <summary>
    /// BuildGameScene reassigns this on every run, so after a new game it points at the fresh Board
    /// and not at the one from the cleared scene.
    /// </summary>
    public static Board board;
    public static GameObject restartButton;
    public static GameObject newGameButton;

    public static void Main()
    {
        StartGame();
        Console.WriteLine(Screen());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.WriteLine(Step(line));
        }
    }

    // Szene registrieren, laden und den ersten Frame ausführen
    public static void StartGame()
    {
        // The builder must be registered first, because LoadScene only prints a message for a name
        // missing from buildSettings. The frame after loading runs Start on the active scripts,
        // the Board's included.
        SceneManager.buildSettings[gameScene] = BuildGameScene;
        SceneManager.LoadScene(gameScene);
        SceneManager.RunFrame();
    }

    // Die Spielszene, wie die Unity-Szene sie hält: Punkte eine Einheit auseinander, Spalte x, Zeile y
    public static void BuildGameScene()
    {
        GameObject boardObject = new GameObject("Board");
        board = boardObject.AddComponent<Board>();
        boardObject.AddComponent<AudioSource>();
        board.piecePrefab = Prefab<Piece>("Piece");
        board.squarePrefab = Prefab<Square>("Square");
        // Points sit on whole coordinates 0 to 7 and squares on half coordinates .5 to 6.5, so
        // within At's tolerance of .25 the two grids never overlap.
        board.topleftPiece = Marker("topleftPiece", 0f, 7f);
        board.botrightPiece = Marker("botrightPiece", 7f, 0f);
        board.topleftSquare = Marker("topleftSquare", .5f, 6.5f);
        board.botrightSquare = Marker("botrightSquare", 6.5f, .5f);
        board.singleWhite = new GameObject("white to move");
        board.singleBlack = new GameObject("black to move");
        board.doubleWhite = new GameObject("white moves twice");
        board.doubleBlack = new GameObject("black moves twice");
        board.undoButton = new GameObject("undo button");
        board.whiteWins = new GameObject("WHITE WINS");
        board.whiteWins.SetActive(false);
        board.blackWins = new GameObject("BLACK WINS");
        board.blackWins.SetActive(false);
        board.placeSound = new AudioClip[] { new AudioClip { name = "place1" }, new AudioClip { name = "place2" } };
        board.cutSound = new AudioClip[] { new AudioClip { name = "cut" } };
        restartButton = new GameObject("restart button");
        newGameButton = new GameObject("new game button");
        newGameButton.AddComponent<SceneLoader>().load = gameScene;
    }

    /// <summary>
    /// The prefab object is kept out of the scene list. Instantiate copies every component, so each
    /// copy gets its own renderer, script and RenderOrderer.
    /// </summary>
    private static GameObject Prefab<T>(string name) where T : MonoBehaviour, new()
    {
        GameObject prefab = GameObject.Prefab(name);
        prefab.AddComponent<SpriteRenderer>();
        prefab.AddComponent<T>();
        prefab.AddComponent<RenderOrderer>();
        return prefab;
    }

    private static GameObject Marker(string name, float x, float y)
    {
        GameObject marker = new GameObject(name);
        marker.transform.position = new Vector3(x, y, 0);
        return marker;
    }

    // Ein getippter Befehl, dann ein Frame; gibt den Bildschirm zurück
    public static string Step(string line)
    {
        // Empty entries are dropped, so extra or leading spaces still give two words. For example,
        // " 2 3" clicks column 2, row 3, while "undo" fails the count and falls through to the
        // word checks.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int column, row;
        if (words.Length == 2 && int.TryParse(words[0], out column) && int.TryParse(words[1], out row))
        {
            Click(column, row);
        }
        else if (line.Trim() == "undo")
        {
            Press(board.undoButton, board.Undo);
        }
        else if (line.Trim() == "restart")
        {
            Press(restartButton, board.Restart);
        }
        else if (line.Trim() == "new")
        {
            Press(newGameButton, newGameButton.GetComponent<SceneLoader>().Load);
        }
        else
        {
            Console.WriteLine("Type C R (column and row 0-7) to click a point, undo, restart, new or quit.");
        }
        // A frame follows every line, even an unknown one, so Update runs after the click or
        // button before the screen is read.
        SceneManager.RunFrame();
        return Screen();
    }

    // Wie Unitys Maus-Raycast: OnMouseDown an das Objekt auf dem Punkt
    public static void Click(int column, int row)
    {
        // Only active objects count. With whole-number arguments, a transform at half coordinates,
        // where squares stand, is never hit, so only the point there receives OnMouseDown.
        foreach (Transform hit in Object.FindObjectsOfType<Transform>().Where(t => At(t, column, row)))
        {
            hit.gameObject.SendMessage("OnMouseDown");
        }
    }

    private static void Press(GameObject button, Action onClick)
    {
        if (button.activeSelf)
        {
            onClick();
        }
        else
        {
            Console.WriteLine("The " + button.name + " is hidden: it can't be pressed.");
        }
    }

    private static bool At(Transform t, float x, float y)
    {
        // Both axes must be within .25. For example, a point at (3, 0) matches At(t, 3, 0), but a
        // square at (2.5, .5) is .5 away on both axes and does not match.
        return Math.Abs(t.position.x - x) < .25f && Math.Abs(t.position.y - y) < .25f;
    }

    public static SpriteRenderer RendererAt(float x, float y)
    {
        return Object.FindObjectsOfType<SpriteRenderer>().FirstOrDefault(sr => At(sr.transform, x, y));
    }

    // Was der Sprite an (x, y) zeigt: W weiß, B schwarz, sonst empty
    public static char Sprite(float x, float y, char empty)
    {
        SpriteRenderer sr = RendererAt(x, y);
        if (sr == null || !sr.enabled)
        {
            return empty;
        }
        // A red value above .5 reads as white. For example, the tests' dark grey, with red .2,
        // gives 'B'.
        return sr.color.r > .5f ? 'W' : 'B';
    }

    // Der Bildschirm als Text: Zeilen von oben nach unten, Squares zwischen ihren Punkten, dann die aktiven Anzeigen
    public static string Screen()
    {
        string text = "";
        for (int row = 7; row >= 0; row--)
        {
            text += row + "  " + string.Join("   ", Enumerable.Range(0, 8).Select(column => Sprite(column, row, '+'))) + "\n";
            if (row > 0)
            {
                // Square rows fall between point rows, at y = row - .5 and x = column + .5, with
                // seven per row. TrimEnd drops the spaces of empty squares at the end of the line.
                text += ("     " + string.Join("   ", Enumerable.Range(0, 7).Select(column => Sprite(column + .5f, row - .5f, ' ')))).TrimEnd() + "\n";
            }
        }
        text += "   " + string.Join("   ", Enumerable.Range(0, 8)) + "\n";
        GameObject[] display = { board.singleWhite, board.singleBlack, board.doubleWhite, board.doubleBlack, board.undoButton, board.whiteWins, board.blackWins };
        // The last line lists the active displays joined by " | ", and the tests read only this
        // line.
        return text + string.Join(" | ", display.Where(obj => obj.activeSelf).Select(obj => obj.name));
    }
}
