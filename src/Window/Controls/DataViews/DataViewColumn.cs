/*
 * Defines DataGrid column styles that paint their own cells and report cell activity through
 * events. DataViewColumn formats the bound value with ContentFormat and lets FormatCellEvent
 * handlers change brushes and font or take over drawing. It raises ChangeCellEvent when a value is
 * written and ActivityCellEvent when the grid asks to edit a cell. An optional hosted Control is
 * kept as a hidden child of whichever grid the column joins, and is hidden again on abort or loss
 * of focus. DataViewComponentColumn shows component values as text, with their resource image in
 * front.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Wit.Services;
namespace Wit.Window.Controls.DataViews
{
    public class DataViewColumn : DataGridColumnStyle
    {

        public event FormatCellEventHandler FormatCellEvent;
        public event ChangeCellEventHandler ChangeCellEvent;
        public event ActivityCellEventHandler ActivityCellEvent;
        internal bool inEdit = false;
        private StringFormat contentAlignment;
        internal double initWidth = 0d;
        /// <summary>
        /// Passed to FormatCellEvent handlers as the cell's column; it is fixed at construction.
        /// </summary>
        internal int columnIndex;
        private string contentFormat;
        private Control control;
                

        public DataViewColumn(int columnIndex)
            : base()
        {
            this.columnIndex = columnIndex;
            // "{0}" prints the value through its default formatting. NullText is empty, so DBNull
            // cells show nothing.
            contentFormat = "{0}";
            NullText = "";
        }

        public virtual StringFormat ContentAlignment
        {
            get
            {
                // Created on first use and cached, so every paint of this column shares one
                // StringFormat. LineLimit keeps only whole lines inside the cell, and the text is
                // centred vertically.
                if (contentAlignment == null)
                {
                    contentAlignment = new StringFormat();
                    contentAlignment.FormatFlags |= StringFormatFlags.LineLimit;
                    contentAlignment.LineAlignment = StringAlignment.Center;
                }
                return contentAlignment;
            }
        }

        public virtual int ColumnIndex
        {
            get { return this.columnIndex; }
        }

        public virtual string ContentFormat
        {
            get { return this.contentFormat; }
            set { this.contentFormat = value; }
        }

        public virtual Control Control
        {
            get { return this.control; }
            set { this.control = value; }
        }
        public virtual void SetContent(int rowNum, object value)
        {
            DataGrid dataGrid = DataGridTableStyle.DataGrid;
            // The CurrencyManager for the grid's current DataSource and DataMember gives row
            // access for the write.
            CurrencyManager source = (CurrencyManager)dataGrid.BindingContext[dataGrid.DataSource, dataGrid.DataMember];
            // Nothing is written, and no change event fires, when the grid is read-only or the
            // value is null.
            if (!DataGridTableStyle.DataGrid.ReadOnly && value != null)
                SetColumnValueAtRow(source, rowNum, value);
        }

        public virtual object GetContent(int rowNum)
        {
            DataGrid dataGrid = DataGridTableStyle.DataGrid;
            CurrencyManager source = (CurrencyManager)dataGrid.BindingContext[dataGrid.DataSource, dataGrid.DataMember];
            return this.GetColumnValueAtRow(source, rowNum);
        }

        protected override void SetColumnValueAtRow(CurrencyManager source, int rowNum, object value)
        {
            // The != compares object references, so the write and ChangeCellEvent happen only when
            // the new value is a different object from the stored one.
            if (GetColumnValueAtRow(source, rowNum) != value)
            {
                base.SetColumnValueAtRow(source, rowNum, value);
                FireChangeCell(new DataViewEventArgs(this, rowNum, value));
            }
        }
        protected virtual string GetContentText(CurrencyManager source, int rowNum)
        {
            string contentText = NullText;
            try
            {
                object contentValue = GetColumnValueAtRow(source, rowNum);
                // DBNull stays as NullText. Any other value is formatted; for example,
                // ContentFormat "{0} kg" with value 5 gives "5 kg". A formatting exception is
                // swallowed and also leaves NullText.
                if (contentValue != DBNull.Value)
                    contentText = string.Format(contentFormat, contentValue);
            }
            catch { }
            return contentText;
        }
        protected override void Abort(int RowNum)
        {
            // Restores the value, hides the editor, then clears inEdit and repaints, so the cell
            // is redrawn without the editor over it.
            RollBack();
            HideControl();
            EndEdit();
        }
        protected virtual void HideControl()
        {
            if (control != null)
            {
                // Focus is moved to the grid before hiding, so it is not left on an invisible
                // control.
                if (control.Focused)
                    DataGridTableStyle.DataGrid.Focus();
                control.Visible = false;
            }
        }
        protected virtual void RollBack()
        {
        }
        protected virtual void EndEdit()
        {
            inEdit = false;
            Invalidate();
        }
        protected override bool Commit(CurrencyManager datasource, int rowNum)
        {
            // Always reports success, so the grid leaves edit mode without further checks here.
            return true;
        }
        protected override void Edit(
            CurrencyManager source,
            int rowNum,
            Rectangle bounds,
            bool readOnly,
            string instantText,
            bool cellIsVisible)
        {
            // Only raises ActivityCellEvent; showing and placing an editor is left to handlers or
            // subclasses.
            FireActivityCell(new DataViewEventArgs(this, rowNum));
        }
        protected override void ConcedeFocus()
        {
            if (Control != null)
                Control.Visible = false;
        }
        protected override void SetDataGridInColumn(DataGrid Value)
        {
            base.SetDataGridInColumn(Value);
            // The hosted control is removed from any other parent and added, hidden, to the new
            // grid.
            if (control != null)
            {
                if (control.Parent != Value && control.Parent != null)
                {
                    control.Parent.Controls.Remove(control);
                }
                if (Value != null && !Value.Controls.Contains(control))
                {
                    control.Visible = false;
                    Value.Controls.Add(control);                    
                }
            }
        }
        protected override int GetMinimumHeight()
        {
            // Row height is fixed at 20 pixels, both as the minimum and as the preferred height;
            // the preferred size is 20 by 20.
            return 20;
        }
        protected override int GetPreferredHeight(Graphics g, object value)
        {
            return 20;
        }
        protected override Size GetPreferredSize(Graphics g, object value)
        {
            return new Size(20, 20);
        }

        protected override void Paint(Graphics g,Rectangle bounds,
            CurrencyManager source,int rowNum){
            this.Paint(g, bounds, source, rowNum, false);
        }
        protected override void Paint(Graphics g, Rectangle bounds,
            CurrencyManager source, int rowNum, bool alignToRight)
        {
            // Both shorter Paint overloads end here. Without explicit brushes, the background is
            // filled red and the text drawn blue.
            this.Paint(g, bounds, source, rowNum, Brushes.Red, Brushes.Blue, alignToRight);
        }
        protected override void Paint(Graphics g, Rectangle bounds,
            CurrencyManager source, int rowNum,
            Brush backBrush, Brush foreBrush, bool alignToRight){
            bool customDrawing = false;

            // Because the StringFormat is cached, the right-to-left flag set here stays for later
            // paints of this column.
            if (alignToRight)
                this.ContentAlignment.FormatFlags = StringFormatFlags.DirectionRightToLeft;

            if (FormatCellEvent != null)
            {
                // Handlers receive the row, the column index, the grid font and the default
                // brushes. They may replace the font and brushes, or set CustomDrawing.
                DataViewFormatCellEventArgs e = new DataViewFormatCellEventArgs(rowNum, this.columnIndex, DataGridTableStyle.DataGrid.Font, backBrush, foreBrush);
                FormatCellEvent(this, e);
                if (customDrawing = e.CustomDrawing)
                {
                    g.FillRectangle(e.BackBrush, bounds);
                    g.DrawString(this.GetContentText(source, rowNum), e.TextFont, e.ForeBrush, bounds, this.ContentAlignment);
                }

                // A font a handler put in place of the grid font is disposed after this paint, so
                // handlers have to supply a new Font on each call.
                if (e.TextFont != DataGridTableStyle.DataGrid.Font)
                    e.TextFont.Dispose();
            }

            // With no handler, or when the handler leaves CustomDrawing false, the cell is painted
            // with the passed-in brushes and the grid font.
            if (!customDrawing)
            {
                g.FillRectangle(backBrush, bounds);
                g.DrawString(this.GetContentText(source, rowNum), DataGridTableStyle.DataGrid.Font, foreBrush, bounds, this.ContentAlignment);
            }
        }
        internal virtual void FireChangeCell(DataViewEventArgs args)
        {
            // The null checks let each event stay unsubscribed.
            if (ChangeCellEvent != null)
                ChangeCellEvent(this, args);
        }

        internal virtual void FireActivityCell(DataViewEventArgs args)
        {
            if (ActivityCellEvent != null)
                ActivityCellEvent(this, args);
        }
    } 

    public class DataViewComponentColumn : DataViewColumn
    {
        /// <summary>
        /// This class's Paint raises this event and not the base FormatCellEvent. Handlers for
        /// component columns must therefore be attached through a DataViewComponentColumn
        /// reference.
        /// </summary>
        public event FormatCellEventHandler FormatCellEvent;

        public DataViewComponentColumn(int column)
            : base(column)
        {
        }

        protected override string GetContentText(CurrencyManager source, int rowNum)
        {
            string contentText = NullText;
            try {
                // DBNull, a non-component value or an exception all give NullText; a component
                // shows its ToString.
                if (GetColumnValueAtRow(source, rowNum) == DBNull.Value)
                    contentText = NullText;
                else
                {
                    IComponent component = GetColumnValueAtRow(source, rowNum) as IComponent;
                    contentText = (component == null ? NullText : component.ToString());
                }
            }
            catch { }
            return contentText;
        }
        private bool isShowImage = true;
        public bool IsShowImage
        {
            get { return this.isShowImage; }
            set { this.isShowImage = value; }
        }
        /// <summary>
        /// Draws the image vertically centred, then shifts the text right by the image's width and
        /// narrows it as much. For example, with a 16px image in a 20px-high cell, the image sits at
        /// y+2. The image is disposed after every paint.
        /// </summary>
        protected override void Paint(Graphics g, Rectangle bounds,
            CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
        {
            bool customDrawing = false;
            IComponent component = GetColumnValueAtRow(source, rowNum) as IComponent;
            Image image = null;
            // The image is fetched only for a component value with IsShowImage on, and it is
            // requested again on every paint.
            if (component != null && IsShowImage)
                image = ServiceManager.ResourceService.GetComponentImage(component);

            if (alignToRight)
                this.ContentAlignment.FormatFlags = StringFormatFlags.DirectionRightToLeft;

            if (FormatCellEvent != null)
            {
                DataViewFormatCellEventArgs e = new DataViewFormatCellEventArgs(rowNum, base.columnIndex, DataGridTableStyle.DataGrid.Font, backBrush, foreBrush);
                FormatCellEvent(this, e);
                if (customDrawing = e.CustomDrawing)
                {
                    g.FillRectangle(e.BackBrush, bounds);
                    if (image != null)
                    {
                        g.DrawImage(image, bounds.X, bounds.Y + (bounds.Height - image.Height) / 2, image.Width, image.Height);
                        // Rectangle is a value type, so shifting bounds here leaves the caller's
                        // rectangle unchanged.
                        bounds.Offset(image.Width, 0);
                        bounds.Width -= image.Width;
                    }
                    g.DrawString(this.GetContentText(source, rowNum), e.TextFont, e.ForeBrush, bounds, this.ContentAlignment);
                }

                if (e.TextFont != DataGridTableStyle.DataGrid.Font)
                    e.TextFont.Dispose();
            }

            if (!customDrawing)
            {
                g.FillRectangle(backBrush, bounds);
                if (image != null)
                {
                    g.DrawImage(image, bounds.X, bounds.Y + (bounds.Height - image.Height) / 2, image.Width, image.Height);
                    bounds.Offset(image.Width, 0);
                    bounds.Width -= image.Width;
                }
                g.DrawString(this.GetContentText(source, rowNum), DataGridTableStyle.DataGrid.Font, foreBrush, bounds, this.ContentAlignment);
            }

            if (image != null)
                image.Dispose();
        }
    }
}
