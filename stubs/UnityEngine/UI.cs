// Stand-in for Unity's UI (UnityEngine.UI: Image, Text, InputField, ScrollRect), the event system's
// pointer handlers (UnityEngine.EventSystems), UnityEngine.Events and UnityEngine.SceneManagement, with the
// members the scripts call. The host (player/) raises the pointer events and button clicks.

namespace UnityEngine.Events
{
	// スクリプトは using だけ（ボタンの onClick はホストが呼ぶ）
	public delegate void UnityAction();
}

namespace UnityEngine.SceneManagement
{
	// スクリプトは using だけ（シーンの読み込みは Application.LoadLevel）
	public static class SceneManager { }
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position;
		public Vector2 pressPosition;
		public Vector2 delta;
	}

	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
}

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
		// 絵の大きさにする
		public void SetNativeSize()
		{
			if (sprite != null) ((RectTransform)transform).sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
		}
	}

	public class Text : Graphic
	{
		public string text = "";
		public TextAnchor alignment;
	}

	public class InputField : Behaviour
	{
		public string text = "";
	}

	public class ScrollRect : Behaviour
	{
		public bool inertia = true;
	}
}
