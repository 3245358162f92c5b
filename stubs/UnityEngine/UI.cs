// Stand-in for the Unity engine's UI system (UnityEngine.UI), its events (UnityEngine.Events) and the
// event system's namespace (UnityEngine.EventSystems). Nothing is drawn or laid out; buttons and sliders
// call their listeners, and every control keeps its values.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>Listeners run in the order added; ones added during an Invoke wait for the next one.</summary>
	[System.Serializable]
	public class UnityEvent
	{
		readonly List<UnityAction> calls = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			calls.Add(call);
		}

		public void Invoke()
		{
			foreach (UnityAction call in calls.ToArray())
			{
				call();
			}
		}
	}

	[System.Serializable]
	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call)
		{
			calls.Add(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in calls.ToArray())
			{
				call(arg0);
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	public struct ColorBlock
	{
		public Color normalColor;
		public Color highlightedColor;
		public Color pressedColor;

		public static ColorBlock defaultColorBlock
		{
			get
			{
				ColorBlock c = new ColorBlock();
				c.normalColor = new Color32(255, 255, 255, 255);
				c.highlightedColor = new Color32(245, 245, 245, 255);
				c.pressedColor = new Color32(200, 200, 200, 255);
				return c;
			}
		}
	}

	public class Selectable : UIBehaviour
	{
		public ColorBlock colors = ColorBlock.defaultColorBlock;
		public Graphic targetGraphic;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		Material m_material;

		/// <summary>This graphic's own material: made on the first read (a copy of one it doesn't own).</summary>
		public virtual Material material
		{
			get
			{
				if (m_material == null || !object.ReferenceEquals(m_material.owner, this))
				{
					m_material = m_material != null ? Material.InstanceFor(m_material, this) : new Material(Shader.Find("UI/Default")) { name = "Default UI Material", owner = this };
				}
				return m_material;
			}
			set
			{
				m_material = value;
				if (value != null)
				{
					value.owner = this;
				}
			}
		}
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float>
		{
		}

		float m_minValue;
		float m_maxValue = 1f;
		float m_value;
		bool m_wholeNumbers;
		public SliderEvent onValueChanged = new SliderEvent();

		public float minValue
		{
			get { return m_minValue; }
			set
			{
				m_minValue = value;
				Set(m_value);
			}
		}

		/// <summary>Setting a new maximum clamps the value to it (firing onValueChanged if it moves).</summary>
		public float maxValue
		{
			get { return m_maxValue; }
			set
			{
				m_maxValue = value;
				Set(m_value);
			}
		}

		public bool wholeNumbers
		{
			get { return m_wholeNumbers; }
			set
			{
				m_wholeNumbers = value;
				Set(m_value);
			}
		}

		/// <summary>Clamped to minValue..maxValue; onValueChanged fires only when it changes.</summary>
		public float value
		{
			get { return m_wholeNumbers ? Mathf.Round(m_value) : m_value; }
			set { Set(value); }
		}

		void Set(float input)
		{
			float v = Mathf.Clamp(input, Mathf.Min(m_minValue, m_maxValue), Mathf.Max(m_minValue, m_maxValue));
			if (m_wholeNumbers)
			{
				v = Mathf.Round(v);
			}
			if (m_value == v)
			{
				return;
			}
			m_value = v;
			onValueChanged.Invoke(v);
		}
	}

	public class InputField : Selectable
	{
		string m_text = "";

		public string text
		{
			get { return m_text; }
			set { m_text = value ?? ""; }
		}
	}
}
