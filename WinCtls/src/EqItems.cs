/*
 * The markers of MyEqualizer and EqualizerList and their lists. An EqItem stands for one band,
 * an HlpItem for the high-pass (H) or low-pass (L) end of one filter pair. A list belongs to the
 * graph that made it and repaints that graph when items are added or removed.
 */
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace WinCtls
{
    /// <summary>
    /// What both kinds of marker hold: where it is drawn, its label, colour and state.
    /// </summary>
    public abstract class ItemBase : IItem
    {
        public RectangleF Rectangle { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
        public Color BackColor { get; set; }
        public bool Visible { get; set; } = true;
        public ControlState MouseState { get; set; }
        public bool IsSelect { get; set; }
    }

    /// <summary>
    /// 均衡控点: band EqIndex, and the value a drag leaves alone.
    /// </summary>
    public class EqItem : ItemBase
    {
        public int EqIndex { get; set; }
        public LockType LockParameter { get; set; }
    }

    /// <summary>
    /// 高低通控点: filter pair HlpIndex, "H" for its high-pass end or "L" for its low-pass end.
    /// </summary>
    public class HlpItem : ItemBase
    {
        public int HlpIndex { get; set; }
        public string HorL { get; set; }
    }

    /// <summary>
    /// The markers of one graph, which is repainted when the list changes.
    /// </summary>
    public class ItemCollection<T> : Collection<T>
    {
        private readonly Control _owner;

        public ItemCollection(Control owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            _owner.Invalidate(false);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            _owner.Invalidate(false);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            _owner.Invalidate(false);
        }
    }

    public class EqItemCollection : ItemCollection<EqItem>
    {
        public EqItemCollection(Control owner) : base(owner) { }
    }

    public class HlpItemCollection : ItemCollection<HlpItem>
    {
        public HlpItemCollection(Control owner) : base(owner) { }
    }
}
