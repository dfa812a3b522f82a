// Stand-in for the ObjectListView library, which NuGet does not serve: only the members the program
// calls. Each row is one object; a column's text is the object's field or property named by its
// AspectName, and its image is what its ImageGetter returns: a key or an index of SmallImageList.
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public delegate object ImageGetterDelegate(object rowObject);

    public class OLVColumn : ColumnHeader
    {
        public string AspectName { get; set; }
        public ImageGetterDelegate ImageGetter { get; set; }

        public string GetText(object row)
        {
            if (string.IsNullOrEmpty(AspectName)) return "";
            // This stub reads only a public field or property named exactly by AspectName;
            // ObjectListView also follows dotted names such as Owner.Name.
            object value = row.GetType().GetField(AspectName)?.GetValue(row) ?? row.GetType().GetProperty(AspectName)?.GetValue(row);
            return value == null ? "" : value.ToString();
        }

        public Image GetImage(object row, ImageList images)
        {
            object key = ImageGetter == null || images == null ? null : ImageGetter(row);
            if (key is string) return images.Images[(string)key];
            if (key is int && (int)key >= 0 && (int)key < images.Images.Count) return images.Images[(int)key];
            return null;
        }
    }

    public class FastObjectListView : ListView
    {
        public FastObjectListView()
        {
            View = View.Details;
            FullRowSelect = true;
            OwnerDraw = true;
            DrawColumnHeader += (s, e) => e.DrawDefault = true;
            DrawSubItem += DrawCell;
        }

        /// <summary>
        /// This stub builds a ListViewItem for every object at once, whereas the library's
        /// FastObjectListView is a virtual list that makes rows only when shown.
        /// </summary>
        public void SetObjects(IEnumerable objects)
        {
            BeginUpdate();
            Items.Clear();
            foreach (object row in objects)
            {
                ListViewItem item = new ListViewItem { Tag = row };
                for (int i = 0; i < Columns.Count; i++)
                {
                    string text = ((OLVColumn)Columns[i]).GetText(row);
                    if (i == 0) item.Text = text; else item.SubItems.Add(text);
                }
                Items.Add(item);
            }
            EndUpdate();
        }

        private void DrawCell(object sender, DrawListViewSubItemEventArgs e)
        {
            bool selected = e.Item.Selected;
            e.Graphics.FillRectangle(selected ? SystemBrushes.Highlight : SystemBrushes.Window, e.Bounds);
            Rectangle bounds = e.Bounds;
            Image image = ((OLVColumn)Columns[e.ColumnIndex]).GetImage(e.Item.Tag, SmallImageList);
            if (image != null)
            {
                e.Graphics.DrawImage(image, bounds.Left + 2, bounds.Top + (bounds.Height - image.Height) / 2);
                bounds.X += image.Width + 4;
                bounds.Width -= image.Width + 4;
            }
            TextRenderer.DrawText(e.Graphics, e.SubItem.Text, Font, bounds,
                selected ? SystemColors.HighlightText : SystemColors.WindowText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }
}
