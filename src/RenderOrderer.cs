using UnityEngine;

public class RenderOrderer : MonoBehaviour //verändert die Render-Reihenfolge, damit alle Objekte richtig gezeichnet werden
{
    private SpriteRenderer sr;

    // Use this for initialization
    void Start()
    {
        sr = gameObject.GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Lower objects draw in front: y=0.5 gives order 500, and y=-1 gives 2000.
        sr.sortingOrder = (int)(1000 - gameObject.transform.position.y * 1000);
    }
}
