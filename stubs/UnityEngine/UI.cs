// Stand-in for the Unity engine's UI, not the engine: the controls hold their values; nothing is
// drawn, and the host sends the messages a control would send when it is used.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable { }

	public class Toggle : Selectable
	{
		public bool isOn = true;
	}

	public class Slider : Selectable
	{
		public float value;
	}

	public class Dropdown : Selectable
	{
		public class OptionData
		{
			public string text;

			public OptionData(string text)
			{
				this.text = text;
			}
		}

		public List<OptionData> options = new List<OptionData>();
		public int value;
		public Transform template;
		GameObject list, blocker;

		/// <summary>
		/// Nothing is drawn: the shown option is options[value].
		/// </summary>
		public void RefreshShownValue() { }

		/// <summary>
		/// Opens the list: a "Dropdown List" copy of the template and a "Blocker" behind it, each
		/// with a Canvas.
		/// </summary>
		public void Show()
		{
			if (template == null || list != null)
			{
				return;
			}
			list = template.gameObject.Copy(template.parent);
			list.name = "Dropdown List";
			if (list.GetComponent<Canvas>() == null)
			{
				list.AddComponent<Canvas>();
			}
			list.SetActive(true);
			blocker = new GameObject("Blocker", typeof(RectTransform), typeof(Canvas));
			blocker.transform.SetParent(transform.parent, false);
		}

		public void Hide()
		{
			Destroy(list);
			Destroy(blocker);
			list = blocker = null;
		}

		internal override Component Copy(GameObject owner)
		{
			Dropdown d = (Dropdown)base.Copy(owner);
			d.options = new List<OptionData>(options);
			d.list = d.blocker = null;
			return d;
		}
	}
}
