/*
 * Declares what a data source gives a TableView: row count, row heights, cells.
 */
namespace Prinovio
{
	public interface ITableViewDataSource
	{
		int GetNumberOfRowsForTableView( TableView tableView );
		float GetHeightForRowInTableView( TableView tableView, int row );
		TableViewCell GetCellForRowInTableView( TableView tableView, int row );
	}
}
