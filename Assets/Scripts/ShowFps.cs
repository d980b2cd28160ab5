/*
 * Measures frames per second over windows of about one real-time second and shows the result in a
 * hidden GUIText object. Start sets the window origin. Update counts frames and, once the window
 * has passed, divides that count by the elapsed real seconds, then resets both. The display object
 * is created on the first report and destroyed by OnDisable.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class ShowFps : MonoBehaviour
{
	private GUIText gui;
	
	private float updateInterval;
	
	private double lastInterval;
	
	private int frames;
	
	public ShowFps()
	{
		this.updateInterval = 1f;
	}
	
	public virtual void Start()
	{
		this.lastInterval = Time.realtimeSinceStartup;
		this.frames = 0;
	}
	
	public virtual void OnDisable()
	{
		if (this.gui)
		{
			UnityEngine.Object.DestroyImmediate(this.gui.gameObject);
		}
	}
	
	public virtual void Update()
	{
		this.frames++;
		float realtimeSinceStartup = Time.realtimeSinceStartup;
		if (!(realtimeSinceStartup <= this.lastInterval + this.updateInterval))
		{
			if (!this.gui)
			{
				GameObject me = new GameObject("FPS Display", new Type[] { typeof(GUIText) });
				me.hideFlags = HideFlags.HideAndDontSave;
				me.transform.position = Vector3.zero;
				this.gui = me.guiText;
				this.gui.pixelOffset = new Vector2(5f, Screen.height - 55);
			}
			// For example, 62 frames over 1.03 s gives "60.19FPS".
			float fps = (float) (this.frames / (realtimeSinceStartup - this.lastInterval));
			this.gui.text = fps.ToString("f2") + "FPS";
			this.frames = 0;
			this.lastInterval = realtimeSinceStartup;
		}
	}
	
	public virtual void Main()
	{
	}
}
