/*
 * Shows a stage's name on the label and uses the icon code's digits as the sprite name.
 */
using UnityEngine;

[System.Serializable]
public class UI2_StageImageCellView
{
    public UILabel _lbStageName;
    public UISprite _spStageImage;

    public void SetStageView(string stageName, int iconCode)
    {
        _lbStageName.text = stageName;
        _spStageImage.spriteName = iconCode.ToString();
    }
}
