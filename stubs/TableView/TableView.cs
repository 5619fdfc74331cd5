// Stand-in for the TableView plug-in (Prinovio.TableView, Prinovio.TableViewCell): rows from a data source, cells pooled by reuse identifier.
using System.Collections.Generic;
using UnityEngine;

namespace Prinovio
{
    public class TableView : MonoBehaviour
    {
        readonly Dictionary<int, TableViewCell> shown = new Dictionary<int, TableViewCell>();
        readonly List<TableViewCell> pool = new List<TableViewCell>();

        public ITableViewDataSource dataSource { get; set; }

        // Returns the shown cells to the pool, then stacks one cell per row from the top, each as high as the data source says.
        public void ReloadData()
        {
            foreach (TableViewCell c in shown.Values)
            {
                if (c == null) continue;
                c.gameObject.SetActive(false);
                pool.Add(c);
            }
            shown.Clear();
            if (dataSource == null) return;
            int rows = dataSource.GetNumberOfRowsForTableView(this);
            float top = 0;
            for (int row = 0; row < rows; row++)
            {
                float height = dataSource.GetHeightForRowInTableView(this, row);
                TableViewCell cell = dataSource.GetCellForRowInTableView(this, row);
                pool.Remove(cell);
                cell.transform.parent = transform;
                RectTransform rt = cell.transform as RectTransform;
                if (rt != null) rt.anchoredPosition = new Vector2(0, -top);
                cell.gameObject.SetActive(true);
                shown[row] = cell;
                top += height;
            }
        }

        public TableViewCell GetReusableCell(string reuseIdentifier)
        {
            TableViewCell cell = pool.Find(c => c != null && c.reuseIdentifier == reuseIdentifier);
            pool.Remove(cell);
            return cell;
        }

        public TableViewCell GetCellAtRow(int row)
        {
            TableViewCell cell;
            shown.TryGetValue(row, out cell);
            return cell;
        }
    }

    public class TableViewCell : MonoBehaviour
    {
        public virtual string reuseIdentifier { get { return GetType().Name; } }
    }
}
