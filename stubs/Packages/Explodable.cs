// Stand-in for the Explodable 2D fragmentation package: fragmentInEditor() makes fragment
// children (from extraPoints) with bodies and the given sorting layer and order; explode()
// sets them free so that they fly apart under the forces given to them.
using UnityEngine;

public class Explodable : MonoBehaviour
{
    public int extraPoints;
    public string sortingLayerName = "Default";
    public int orderInLayer;

    public void fragmentInEditor()
    {
        int count = 2 * extraPoints + 2;
        for (int i = 0; i < count; i++)
        {
            GameObject piece = new GameObject(name + " fragment " + i);
            piece.transform.SetParent(transform, false);
            piece.transform.localPosition = new Vector3((i % 4) / 4f - 0.375f, (i / 4) / (float)((count + 3) / 4) - 0.4f, 0);
            piece.transform.localScale = new Vector3(0.25f, 0.25f, 1);
            SpriteRenderer sprite = piece.AddComponent<SpriteRenderer>();
            sprite.sortingLayerName = sortingLayerName;
            sprite.sortingOrder = orderInLayer;
            piece.AddComponent<Rigidbody2D>().simulated = false;
        }
    }

    public void explode()
    {
        foreach (Transform piece in transform)
        {
            piece.SetParent(null);
            piece.GetComponent<Rigidbody2D>().simulated = true;
        }
    }
}
