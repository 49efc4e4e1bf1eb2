// Stand-in for the uCPf colour picker asset. The game only imports its namespace (DownloadedLevel.cs) and
// shows the picker's object in the editor, so the stand-in holds the colour it is set to and no more.
using UnityEngine;

namespace uCPf
{
	public class ColorPicker : MonoBehaviour
	{
		public Color color = Color.white;
	}
}
