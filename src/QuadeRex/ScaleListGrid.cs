/*
 * Applies a per-aspect-ratio scale and anchored position to its RectTransform. The screen aspect
 * is measured once, and Scale applies the first ScaleSettings entry that matches exactly; with no
 * match, nothing changes. It runs on enable, in every LateUpdate while forced is set, and in edit
 * mode.
 */
using UnityEngine;
using UnityEngine.UI;


namespace QuadeRex
{
    ///<summary> Display game area by RectTransform Anchors and Scale</summary>
	[ExecuteInEditMode]
	public class ScaleListGrid : MonoBehaviour
	{
		private double widthAspect;

		public double WidthAspect
		{
			get { return widthAspect; }
			set { widthAspect = value; }
		}

		private double heightAspect;

		public double HeightAspect
		{
			get { return heightAspect; }
			set { heightAspect = value; }
		}

		protected RectTransform Transform;

		private bool isPrepared = false;

		public ScaleObject[] ScaleSettings;
		
        public bool forced = false;

		private void OnEnable()
		{
			Scale();
		}

		void LateUpdate()
		{
			if(forced)
				Scale();
		}

		public void Scale()
		{
			PrepareScreen();

			// Active Scale
			if (ScaleSettings == null)
			{
				return;
			}

			foreach (ScaleObject setting in ScaleSettings)
			{
				if (setting != null)
				{
					// Set GO Scale
					if (setting.AspectWidth == widthAspect 
						&& setting.AspectHeight == heightAspect)
					{
						Transform.localScale = (Vector3)setting.GridScale;
                        Transform.anchoredPosition = (Vector2)setting.GridPosition;
						break;
					}		
				}
			}
		}

		/// <summary>
		/// Runs only once, and the floored aspect stays cached, so later screen size changes are
		/// not seen. For example, if GetAspectRatio returns 16 by 9, only an entry with AspectWidth
		/// 16 and AspectHeight 9 applies.
		/// </summary>
		private void PrepareScreen()
		{
			if (isPrepared)
			{
				return;
			}

			Transform = GetComponent<RectTransform>();

			Vector2 aspectRatio = AspectRatio.GetAspectRatio(Screen.width, Screen.height);
			widthAspect = Mathf.FloorToInt(aspectRatio.x);
			heightAspect = Mathf.FloorToInt(aspectRatio.y);

			isPrepared = true;
		}
	}
}
