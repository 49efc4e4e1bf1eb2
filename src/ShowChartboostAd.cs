using UnityEngine;

public class ShowChartboostAd : MonoBehaviour {
    // Use this for initialization
    void Start () {
        // False means a fresh entry, so the main canvas is shown instead of returning to a
        // previous screen.
        bool flag1 = ManagerBehaviour<GameManager>.Instance.GetLevelProfileReturnFlag();

        if (!flag1)
        {
            // Every branch spawns at the same position, using this object's rotation.
            GameObject search_object = Resources.Load<GameObject>("mainlandscapecanvas");
            Instantiate(search_object, new Vector3(0.0f, 1.1f, -3.9f), transform.rotation);
        }
        else
        {
            bool flag2 = ManagerBehaviour<GameManager>.Instance.GetProfileFromSearchCanvasFlag();
            bool flag3 = ManagerBehaviour<GameManager>.Instance.GetProfileFromFeaturedCanvasFlag();

            // With neither source flag set, the return goes to recent downloads.
            if (!flag2 && !flag3)
            {
                GameObject search_object = Resources.Load<GameObject>("recentlydownloadedcanvas");
                Instantiate(search_object, new Vector3(0.0f, 1.1f, -3.9f), transform.rotation);
            }
            else if (flag3)
            {
                GameObject search_object = Resources.Load<GameObject>("featuredcanvas");
                Instantiate(search_object, new Vector3(0.0f, 1.1f, -3.9f), transform.rotation);
            }
            else
            {
                GameObject search_object = Resources.Load<GameObject>("searchcanvas");
                Instantiate(search_object, new Vector3(0.0f, 1.1f, -3.9f), transform.rotation);
            }
        }
    }
}
