// Stand-in for the uCPf colour picker asset. The game only imports its namespace (DownloadedLevel.cs) and
// shows the picker's object in the editor, whose scene joins the picker's change event to the obstacle
// editor. The stand-in holds the colour picked on it (Pick, what a touch on the picker does) and sends it
// on through onValueChanged.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace uCPf
{
	public class ColorPicker : MonoBehaviour
	{
		[Serializable]
		public class ColorEvent : UnityEvent<Color> { }

		public Color color = Color.white;
		public ColorEvent onValueChanged = new ColorEvent();

		public void Pick(float r, float g, float b, float a)
		{
			color = new Color(r, g, b, a);
			onValueChanged.Invoke(color);
		}
	}
}
