/*
 * Makes its toggle buttons act as a radio group: selecting one turns the others off, and clicking
 * the selected button leaves it on.
 */
using UnityEngine;
using System.Collections.Generic;

public class CToggleButtonGroup 
{
	private List<CToggleButton>			m_buttons;
	
	public CToggleButtonGroup()
	{
		m_buttons = new List<CToggleButton>();
	}
	
	public void Clear(){
		m_buttons.Clear();
	}
	
	public void Add(CToggleButton button){
		m_buttons.Add(button);
	}
	
	public bool OnGui(){
		bool ret = false;
		
		for(int i=0; i<m_buttons.Count; ++i){
			if(m_buttons[i].OnGui()){
				// A button that just turned on becomes the only selection; one that just turned
				// off is switched back on.
				if(m_buttons[i].mOn){
					ret				= true;
					SetSelected(i);
				}else{
					m_buttons[i].mOn = true;
				}
			}
		}
		
		return ret;
	}
	
	/// <summary>
	/// An index outside the list turns every button off.
	/// </summary>
	public void SetSelected(int index){
		for(int i=0; i<m_buttons.Count; ++i){
			m_buttons[i].mOn			= (i == index);
		}
	}
	
	public int GetSelected(){
		for(int i=0; i<m_buttons.Count; ++i){
			if(m_buttons[i].mOn){
				return i;
			}
		}
		return -1;
	}
	
}
