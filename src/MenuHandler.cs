/*
 * Lazily created scene loader that keeps a back history, seeded with the scene loaded when the
 * handler was first created. Both LoadScene forms, normal and additive, record the scene unless
 * told not to. LoadPrevScene goes back one step.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuHandler
{
	private List<string> m_history;
	private static MenuHandler s_instance= null;
	
	public MenuHandler() {
		m_history = new List<string>();
		m_history.Add(Application.loadedLevelName);		
	}
	
	
	public static void Instance()
	{
		if (s_instance == null) s_instance = new MenuHandler();
	}
	
	public static MenuHandler GetInstance()
	{
		if (s_instance == null) s_instance = new MenuHandler();
		return s_instance;
	}
	
	public void LoadScene(string scene)
	{
		LoadScene(scene,true);
	}

	public void LoadScene(string scene, bool saveHistory)
	{
		Application.LoadLevel(scene);

		if(saveHistory)
		{
			AddHistory(scene);
		}
	}

	public void LoadSceneAdditive(string scene, bool saveHistory)
	{
		Application.LoadLevelAdditive(scene);
		
		if(saveHistory)
		{
			AddHistory(scene);
		}
	}

	public void LoadSceneAdditive(string scene)
	{
		LoadSceneAdditive(scene,true);
	}

	public void LoadPrevScene()
	{
		// Needs at least two entries: it loads the second-to-last and drops the last, e.g. [Main,
		// Modes] loads Main and leaves [Main].
		if(m_history.Count <= 1) return;
		Application.LoadLevel(m_history[m_history.Count - 2]);
		m_history.RemoveAt(m_history.Count-1);
	}

	public void AddHistory(string scene)
	{
		if(m_history.Count>0)
		{
			// Consecutive duplicates are skipped, so reloading the same scene does not need two
			// back steps.
			if(scene!=m_history[m_history.Count-1])
			{
				m_history.Add(scene);
			}
		}
		else
		{
			m_history.Add(scene);
		}
	}
	
	public void ClearHistory()
	{
		// After clearing, LoadPrevScene does nothing until two scenes have been recorded again.
		m_history.Clear();
	}
}
