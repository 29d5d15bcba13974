using UnityEngine;

// The top bar of the marble socket shop: money, stamina and the back button, as the other screens' top bar.
public class UI2_MarbleTopStateView_AddBack : UI2_TopStateView_AddBack
{
}
