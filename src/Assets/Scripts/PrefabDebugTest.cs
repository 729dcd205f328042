/*
 * Spawns one copy of prefab at the origin, activates it, and logs its sprite renderer's state and
 * its position.
 */
using UnityEngine;

public class PrefabDebugTest : MonoBehaviour
{
    public GameObject prefab;

    void Start()
    {
        GameObject test = Instantiate(prefab, Vector3.zero, Quaternion.identity);
        test.SetActive(true);

        // Only the root object is searched, so a renderer on a child still triggers the warning.
        SpriteRenderer renderer = test.GetComponent<SpriteRenderer>();
        if (renderer != null)
        {
            Debug.Log($"Renderer actif : {renderer.enabled}, Couleur : {renderer.color}, Alpha : {renderer.color.a}");
        }
        else
        {
            Debug.LogWarning("Pas de SpriteRenderer trouvé !");
        }

        Debug.Log($"Position de l'objet : {test.transform.position}");
    }
}
