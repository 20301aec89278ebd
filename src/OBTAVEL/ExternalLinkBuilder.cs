using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// This file spans two namespaces; IMovable is in PromoPlugin, not OBTAVEL.
    /// </summary>
    public interface IExternalLinkView{
        bool IsStatic { get; }
        void Show(bool param);
    }
    public interface IExternalLinkBuilder
    {
        void CreateLink();
        void DestroyLink();
    }
}

namespace PromoPlugin
{
    public interface IMovable{
        void SetSpeed(float speed);
    }
}
