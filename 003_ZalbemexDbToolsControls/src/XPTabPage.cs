using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Zalbemex.DbTools.Controls
{
    /// <summary>
    /// A page of the <see cref="XPTabControl"/>: a header (text and image) and the control shown
    /// docked Fill while the page is selected. Fixed pages sit in the pinned strip on the left.
    /// </summary>
    public class XPTabPage
    {
        private string _text = string.Empty;
        private Image _image;
        private bool _fixed;
        private Control _control;
        private int _internalPageIndex = -1;
        private XPTabControl _owner;

        public XPTabPage()
        {
        }

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value == null ? string.Empty : value;
                RefreshOwner();
            }
        }

        public Image Image
        {
            get { return _image; }
            set
            {
                _image = value;
                RefreshOwner();
            }
        }

        /// <summary>
        /// A fixed page is shown in the pinned header strip and never scrolls.
        /// </summary>
        public bool Fixed
        {
            get { return _fixed; }
            set
            {
                _fixed = value;
                RefreshOwner();
            }
        }

        public Control Control
        {
            get { return _control; }
            set { _control = value; }
        }

        public int InternalPageIndex
        {
            get { return _internalPageIndex; }
            set { _internalPageIndex = value; }
        }

        /// <summary>
        /// The header width: the text, the image and the margins of the tab shape.
        /// </summary>
        public int Width
        {
            get
            {
                Font font = _owner != null ? _owner.Font : Control.DefaultFont;
                int width = TextRenderer.MeasureText(_text, font).Width + XPTabControlHeader.TextMargin * 2;
                if (_image != null)
                    width += _image.Width + XPTabControlHeader.ImageSpacing;
                if (!_fixed)
                    width += XPTabControlHeader.Slant;
                return width;
            }
        }

        /// <summary>
        /// The header's left edge in the tab control's coordinates; a page scrolled off to the
        /// left has a negative Left.
        /// </summary>
        public int Left
        {
            get
            {
                XPTabControlHeader header = HeaderControl;
                if (header == null)
                    return 0;
                int left = header.Left + header.GetPageX(this);
                if (header.Parent != null)
                    left += header.Parent.Left;
                return left;
            }
        }

        public XPTabControlHeader HeaderControl
        {
            get
            {
                if (_owner == null)
                    return null;
                return _fixed ? _owner.FixedHeaderContainer : _owner.HeaderContainer;
            }
        }

        internal XPTabControl Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        private void RefreshOwner()
        {
            if (_owner != null && !_owner.LockUpdate)
                _owner.RecalculateHeaderContainers();
        }
    }

    /// <summary>
    /// The pages of an <see cref="XPTabControl"/> in collection order.
    /// </summary>
    public class XPTabPageCollection
    {
        private XPTabControl _owner;
        private List<XPTabPage> _pages = new List<XPTabPage>();

        public XPTabPageCollection(XPTabControl owner)
        {
            _owner = owner;
        }

        public int Count
        {
            get { return _pages.Count; }
        }

        public XPTabPage this[int index]
        {
            get { return _pages[index]; }
        }

        public int IndexOf(XPTabPage page)
        {
            return _pages.IndexOf(page);
        }

        public void Add(XPTabPage page)
        {
            page.Owner = _owner;
            _pages.Add(page);
            if (!_owner.LockUpdate)
                _owner.RecalculateHeaderContainers();
        }

        /// <summary>
        /// Removes the page and keeps a selection: removing the selected page selects the one that
        /// takes its index (or the new last one), and none once the control is empty. Raises
        /// PageRemoved.
        /// </summary>
        public void RemoveAt(int index)
        {
            XPTabPage page = _pages[index];
            int selected = _owner.SelectedIndex;
            _pages.RemoveAt(index);
            page.Owner = null;
            if (index < selected)
                _owner.SelectedIndex = selected - 1;
            else if (index == selected)
                _owner.SelectedIndex = Math.Min(index, _pages.Count - 1);
            if (!_owner.LockUpdate)
                _owner.RecalculateHeaderContainers();
            _owner.OnPageRemoved(page);
        }
    }
}
