/*
 * A list cell controller that exposes the stage view assigned in the inspector.
 */
using UnityEngine;

public class UI2_StageImageCellViewController : UI2_CellViewController
{
    [SerializeField] UI2_StageImageCellView stageView;

    public UI2_StageImageCellView View
    {
        get
        {
            return stageView;
        }
    }
}
