/*
 * Implements the custom GUI interface with a fixed name and header, no icon, and an empty Render.
 */
using UnityEngine;

public class KGFCustomGUITutorial : KGFObject, KGFICustomGUI
{		
	public string GetName()
	{
		return "KGFCustomGUITutorial";
	}
	
	public string GetHeaderName()
	{
		return "Custom GUI Tutorial";
	}
	
	public Texture2D GetIcon()
	{
		return null;
	}
	
	public void Render()
	{
	}
}
