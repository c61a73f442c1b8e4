namespace Rewired.Integration.UnityUI {
    ///<summary>
    ///Specifies the type of pointer.
    ///</summary>
    public enum PointerEventType {
        /// <summary>
        /// Explicit values 0 and 1 keep stored values stable.
        /// </summary>
        Mouse = 0,
        Touch = 1
    }
}
