using System;

// Drives the marble socket shop's top bar as the other screens' top bar is driven.
public class UI2_MarbleTopBackAddViewController : UI2_TopBackAddViewController
{
	public UI2_MarbleTopBackAddViewController(UI2_MarbleTopStateView_AddBack topView, UI2_ViewCode thisViewCode)
		: base(topView, thisViewCode)
	{
	}
}
