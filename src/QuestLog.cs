/*
 * Measures frames per second. Update counts frames, and each time Time.time passes nextTime it
 * stores the count in draw and moves nextTime on by one second.
 */
using UnityEngine;

[ExecuteInEditMode]
public class QuestLog : MonoBehaviour {

	int frameCount = 0;
	public float nextTime = 0.0f;
	float draw = 0.0f;
	GUIStyle m_guiStyle = null;
	GUIStyleState m_styleState = null;

	public Rect position = new Rect(0,0,100,100);


    void Start()
    {
		nextTime = Time.time + 1.0f;
		// ここでGUIStyle設定
		m_guiStyle = new GUIStyle();
		m_guiStyle.fontSize = 30;
		m_styleState = new GUIStyleState();
		m_styleState.textColor = Color.white;
		m_guiStyle.normal = m_styleState;

    }

    void Update()
    {
		frameCount += 1;

		if( Time.time >= nextTime )
		{
			draw = frameCount;
			frameCount = 0;
			// Adding one second rather than restarting from Time.time keeps each window aligned to
			// whole seconds.
			nextTime += 1.0f;
		}
    }
    void OnGUI()
    {
    }
}
