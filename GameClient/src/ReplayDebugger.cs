/*
 * Collects debug strings in debugList, tagging each with a running index that starts at 0 and
 * rises by one per item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ReplayDebugger
{
	public List<ReplayDebugItem> debugList;
	private int index;
	
	public void NewDebugItem (string item)
	{
		debugList.Add(new ReplayDebugItem(index,item));
		index++;
	}
	public struct ReplayDebugItem
	{
		public int index;
		public string item;
		public ReplayDebugItem(int index, string item){
			this.index = index;
			this.item=item;
		}
	}
}
