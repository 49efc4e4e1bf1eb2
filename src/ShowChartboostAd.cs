/*
 * On start, picks one canvas prefab from Resources based on GameManager flags, then spawns it at a
 * fixed position with this object's rotation.
 */
using UnityEngine;

public class ShowChartboostAd : MonoBehaviour {
    // Use this for initialization
    void Start () {
        // A false return flag selects the main landscape canvas, and the two canvas-source flags
        // are then never read.
        bool levelProfileReturn = ManagerBehaviour<GameManager>.Instance.GetLevelProfileReturnFlag();

        if (!levelProfileReturn)
        {
            GameObject canvas = Resources.Load<GameObject>("mainlandscapecanvas");
            Instantiate(canvas, new Vector3(0.0f, 1.1f, -3.9f), transform.rotation);
        }
        else
        {
            bool fromSearchCanvas = ManagerBehaviour<GameManager>.Instance.GetProfileFromSearchCanvasFlag();
            bool fromFeaturedCanvas = ManagerBehaviour<GameManager>.Instance.GetProfileFromFeaturedCanvasFlag();

            // With both flags false the recently downloaded canvas is used; if both are true, the
            // featured canvas wins because it is tested before search.
            if (!fromSearchCanvas && !fromFeaturedCanvas)
            {
                GameObject canvas = Resources.Load<GameObject>("recentlydownloadedcanvas");
                Instantiate(canvas, new Vector3(0.0f, 1.1f, -3.9f), transform.rotation);
            }
            else if (fromFeaturedCanvas)
            {
                GameObject canvas = Resources.Load<GameObject>("featuredcanvas");
                Instantiate(canvas, new Vector3(0.0f, 1.1f, -3.9f), transform.rotation);
            }
            else
            {
                GameObject canvas = Resources.Load<GameObject>("searchcanvas");
                Instantiate(canvas, new Vector3(0.0f, 1.1f, -3.9f), transform.rotation);
            }
        }
    }
}
