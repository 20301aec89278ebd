/*
 * A popup panel that scales in and out with a DOTween tween and switches its panel and blocker
 * objects on and off. ShowPannel records the state, runs the animation and, when
 * contains_external_links is set, adds the panel to or removes it from ExternalLinksManager.
 * Enabling the panel hides it at once and subscribes to the static blocker click, which closes it.
 * Disabling unsubscribes and drops the link if the panel is shown. Subclasses override the virtual
 * hooks to change the animation or the click response.
 */
using DG.Tweening;
using UnityEngine;

namespace OBTAVEL
{
    public class DialoguePanel : MonoBehaviour, IExternalLink, IExternalLinkView, IExternalLinkBuilder
    {
        public bool contains_external_links = false;

        public RectTransform pannel;
        public GameObject blocker;
        protected bool pannel_shown;

        public float anim_duration = 0.2f;
        public Ease easing = Ease.InCubic;
        /// <summary>
        /// The last tween started; AnimatePanel kills it before starting another.
        /// </summary>
        private Tweener tween;


        protected virtual void OnEnable()
        {
            // Starts hidden with no animation, so the first show grows from scale 0.
            ShowPannel(false, false);
            // OnClick is static, so a click on any blocker closes every enabled panel.
            CanvasBlocker.OnClick += OnBlockerClick;
        }

        protected virtual void OnDisable()
        {
            CanvasBlocker.OnClick -= OnBlockerClick;
            if (pannel_shown)
            {
                DestroyLink();
            }
        }

        protected virtual void OnBlockerClick()
        {
            ShowPannel(false);
        }

        protected virtual void ShowPannel(bool param, bool use_tween = true)
        {
            pannel_shown = param;

            AnimatePanel(param, use_tween);

            if (pannel_shown)
            {
                CreateLink();
            }
            else
            {
                DestroyLink();
            }
        }


        // Animation
        protected virtual void AnimatePanel(bool show, bool use_tween)
        {
            // A tween still running would finish (and maybe switch the objects off) after this one.
            if (tween != null) tween.Kill();
            // When showing, the objects are switched on before the scale-up so the tween is
            // visible. When hiding, they are switched off only when the tween completes.
            // Independent update keeps the tween running while Time.timeScale is 0.
            if (use_tween)
            {
                if (show)
                {
                    ActivatePanelObjects(show);
                }

                TweenParams tParams = new TweenParams()
                    .SetEase(easing)
                    .SetUpdate(isIndependentUpdate: true);
                if (!show)
                {
                    tParams.OnComplete(DeactivatePanelObjects);
                }

                tween = TweenAnimation(show, tParams);
            }
            else
            {
                // The instant path sets the scale first, then the active state.
                NoTweenAction(show);
                ActivatePanelObjects(show);
            }
        }

        protected virtual Tweener TweenAnimation(bool show, TweenParams tParams)
        {
            // Scales to 1 or 0 over anim_duration and applies the shared ease and update settings.
            return pannel.DOScale(show ? 1 : 0, anim_duration).SetAs(tParams);
        }

        protected virtual void NoTweenAction(bool show)
        {
            pannel.localScale = show ? Vector3.one : Vector3.zero;
        }

        protected virtual void ActivatePanelObjects(bool param)
        {
            pannel.gameObject.SetActive(param);
            blocker.SetActive(param);
        }

        protected void DeactivatePanelObjects()
        {
            ActivatePanelObjects(false);
        }

        #region IExternalLink implementation

        public bool IsStatic
        {
            get { return false; }
        }

        /// <summary>
        /// Only hide requests act, and they close the panel without a tween; Show(true) does
        /// nothing.
        /// </summary>
        void IExternalLinkView.Show(bool param)
        {
            if (!param)
            {
                ShowPannel(false, use_tween: false);
            }
        }

        public void CreateLink()
        {
            if (contains_external_links)
            {
                ExternalLinksManager.AddLink(this);
            }
        }

        public void DestroyLink()
        {
            if (contains_external_links)
            {
                ExternalLinksManager.DeleteLink(this);
            }
        }

        #endregion
    }
}
