/*
 * A button that is visible only while ManagerGoogle reports AdMob as enabled, and that follows
 * later OnAdsEnabled events. A click in the editor or on mobile starts a BillingManager purchase
 * of Products.SKU_ADMOB.
 */
namespace OBTAVEL {
    namespace IAP {

        public class PurchaseAdsButton : ButtonClickHandler
        {
            void Awake()
            {
                base.Awake();

                ManagerGoogle.OnAdsEnabled += EnableButton;
            }

            void Start()
            {
                bool enabled = false;
                // On platforms other than the editor or mobile, the button stays hidden.
                if(UnityEngine.Application.isEditor || UnityEngine.Application.isMobilePlatform)
                {
                    enabled = ManagerGoogle.IsAdmobEnabled();
                }
                EnableButton(enabled);
            }

            void OnDestroy()
            {
                // Unsubscribing keeps the static event from calling into this destroyed object.
                ManagerGoogle.OnAdsEnabled -= EnableButton;
            }

            void EnableButton(bool enabled)
            {
                gameObject.SetActive(enabled);
            }

            void Action()
            {
                if(UnityEngine.Application.isEditor || UnityEngine.Application.isMobilePlatform)
                {
                    BillingManager.Purchase(Products.SKU_ADMOB);
                }
            }

            protected override void OnButtonClick()
            {
                Action();
            }
        }

    }
}
