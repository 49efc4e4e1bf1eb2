// Stand-in for Cartoon FX's CFX_Demo_Translate: carries an effect along at a set speed each frame until
// it is disabled (CFX_AutoStopLoopedEffect disables it when the effect stops).
using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour
{
	/// <summary>Units a second along direction, in the object's own axes.</summary>
	public float speed = 30f;
	public Vector3 direction = Vector3.forward;

	void Update()
	{
		transform.Translate(direction * speed * Time.deltaTime);
	}
}
