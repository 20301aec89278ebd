/*
 * Fits a BoxCollider2D over the banner whenever BannerUpdated supplies a pixel size and a
 * normalised screen anchor. Both are converted to world units through the main camera, or any
 * camera found. With no camera, size and position stay zero.
 */
using System;
using UnityEngine;

namespace OBTAVEL.ADS
{
	[RequireComponent(typeof(BoxCollider2D))]
	public class BannerPannelCollider : BannerListener
	{
		BoxCollider2D collider2d;
		Transform tr;

		public float margin = 0.2f;

		void Awake()
		{
			collider2d = GetComponent<BoxCollider2D>();
			tr = transform;
		}

		protected override void BannerUpdated (Vector2 sz, Vector2 anchor)
		{
			if (collider2d != null)
			{
				Vector2 size = Vector2.zero;
				Vector2 pos = Vector2.zero;

				Camera cam = Camera.main;
				if (cam == null)
				{
					cam = UnityEngine.Object.FindObjectOfType<Camera>();
				}
				if (cam != null)
				{
					Vector2 ext1 = cam.ScreenToWorldPoint(sz);
					Vector2 ext0 = cam.ScreenToWorldPoint(Vector3.zero);
					size = ext1 - ext0;

					pos.Set(Screen.width * anchor.x, Screen.height * anchor.y);
					pos = cam.ScreenToWorldPoint(pos);
				}

				Vector2 offset = size * 0.5f;
				size.x += size.y * margin;
				size.y += size.y * margin;

				collider2d.size = size;

				// Maps anchor 0 to offset +half, 0.5 to 0 and 1 to -half, so the box extends
				// inward from the anchored edge; offset is taken before the margin padding.
				anchor *= -2f;
				offset.x *= (anchor.x + 1f);
				offset.y *= (anchor.y + 1f);

				collider2d.offset = offset;
				tr.position = pos;
			}
		}

	}
}
