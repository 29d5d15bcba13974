/*
 * Small NGUI helpers. ItemSocket turns a state code into a socket sprite, ExtentionItemSocket adds
 * a text label and shows code -1 as a grey locked socket, and Widget2_Price sets one price label.
 */
using UnityEngine;

public class ItemSocket {
    private const string SPRITE_LOCK = "022.psd";
    protected GameObject _obj;
    protected UISprite _socketColor;

    public ItemSocket(GameObject root)
    {
        _obj = root;
        _socketColor = Myutility.FindChildrenByPath<UISprite>(root, "RED");
        // The socket sprite stays hidden until SetSocket gives it a state.
        _socketColor.enabled = false;
    }

    public void Release()
    {
        _obj = null;
        _socketColor = null;
    }

    /// <summary>
    /// -1 hides the sprite and -2 shows the lock sprite. A code of 0 or more picks JEWEL_SPRITENAME
    /// at row code/8 and column code%8, so 19 gives [2,3].
    /// </summary>
    public virtual void SetSocket(int socketState)
    {
        if (socketState == -1) {
            _socketColor.enabled = false;
            return;
        }
        if(!_socketColor.gameObject.activeSelf) {
            _socketColor.gameObject.SetActive(true);
        }
        _socketColor.enabled = true;
        if(socketState == -2)
        {
            _socketColor.spriteName = SPRITE_LOCK;
        }
        else
        {
            int idxPlus = socketState / 8;
            int idxSub = socketState % 8;
            _socketColor.spriteName = UIDefine.JEWEL_SPRITENAME[idxPlus, idxSub];
        }
    }
}

public class ExtentionItemSocket {
  private static readonly Color32 _lockColor = new Color32(163, 163, 163, 255);
  private static readonly Color32 _normalColor = new Color32(255, 255, 255, 255);

  public GameObject gameObject { get; private set; }
  protected ItemSocket _baseSocket;
  protected UILabel _socketText;

  public ExtentionItemSocket(GameObject root) {
    gameObject = root;
    _baseSocket = new ItemSocket(root);
    _socketText = Myutility.FindChildrenByPath<UILabel>(root, "TEXT");
  }

  public void SetSocket(int socketState, string text) {
    if (!gameObject.activeSelf) gameObject.SetActive(true);

    // -1 is changed to -2, so the socket shows a lock instead of being hidden, and the text turns
    // grey.
    _baseSocket.SetSocket(socketState == -1 ? -2 : socketState);
    _socketText.text = text;
    _socketText.color = (socketState != -1) ? _normalColor : _lockColor;
  }
}
public class Widget2_Price : MonoBehaviour
{
	[SerializeField] private UILabel m_lebelPrice;

	public void SetPrice(string price)
	{
		m_lebelPrice.text = price;
	}
}
