/*
 * Keeps a tab strip and its pages in step: the active page sits at the local origin and every
 * other page is moved 100 units along x. A switch starts either from code through SwitchToPage or
 * from the strip's ActiveTabIndexChanged event. Each switch notifies the old page before the move
 * and the new page after it.
 */
using UnityEngine;
using EVDAFEN;

public class TabbedContainer : MonoBehaviour
{
	public TabStrip TabStrip;
	public TabPage[] TabPages;
	private int _currentPage;

	private void Start ()
	{	
		TabStrip.ActiveTabIndexChanged += OnActiveTabIndexChanged;
		UpdateVisiblePage();
	}

	public void OnShow()
	{
		TabPages[TabStrip.ActiveTabIndex].OnSwitchedTo();
		UpdateVisiblePage();
	}
	
	public void OnHide()
	{
		TabPages[TabStrip.ActiveTabIndex].OnSwitchedFrom();
	}
	
	public TabPage GetPageAtIndex(int pPageIndex)
	{
		if(pPageIndex < 0 || pPageIndex >= TabPages.Length) 
		{
			return null;
		}
		return TabPages[pPageIndex];
	}
	
	public void SwitchToPage(TabPage pPage)
	{
		for(int i = 0; i < TabPages.Length; i++)
		{
			if( TabPages[i] == pPage ) 
			{
				SwitchToPage(i);
				break;	
			}
		}
	}
	
	public void SwitchToPage(int pPageIndex)
	{
		// pPageIndex must lie within TabPages, because this method, unlike GetPageAtIndex, does no
		// range check.
		TabPages[_currentPage].OnSwitchedFrom();
		_currentPage = pPageIndex;
		TabStrip.ActiveTabIndex = pPageIndex;
		UpdateVisiblePage();
		TabPages[pPageIndex].OnSwitchedTo();
	}
	
	private void OnActiveTabIndexChanged(int pPageIndex)
	{
		// The index check stops the event raised when SwitchToPage sets TabStrip.ActiveTabIndex
		// from starting a second switch.
		if (pPageIndex != _currentPage)
		{
			SwitchToPage(pPageIndex);
		}
	}
	
	private void UpdateVisiblePage()
	{
		for(int i = 0; i < TabPages.Length; i++)
		{
			TabPage page = TabPages[i];
			
			if(TabStrip.ActiveTabIndex == i)
			{
				page.transform.localPosition = Vector3.zero;
			}
			else
			{
				page.transform.localPosition = new Vector3(100, 0, 0);
			}
		}
	}
}
