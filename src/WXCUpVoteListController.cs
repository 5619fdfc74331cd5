/*
 * Supplies a table view with a list of upvote records and animates the panel that holds it. A
 * single shared instance is the table's data source. It asks the native side for data through
 * SWNativeCaller, decodes the protobuf reply, and groups the records into rows of
 * SWDebugSettings.UpVoteRowItemNum items each. show slides the list in or out with DOTween.
 * Showing reloads the data when the slide ends. Hiding clears the records' isnew flags when the
 * slide ends. The native total count decides whether the heart panel, the counter and the empty
 * tip appear.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using DG.Tweening;
using Prinovio;
using EldeBex;
using MITEVEX.Common;
using PINWX;

public class WXCUpVoteListController:SWBaseMononBehaviour,ITableViewDataSource
{
	/// <summary>
	/// OnDestroy clears this, so the next GetInstance call creates a fresh instance.
	/// </summary>
	private static WXCUpVoteListController instance;
	
	public UpVoteCell m_voteCell;
	public TableView m_tableView;
	public RectTransform upvoteListRect;
	public RectTransform upvoteBgRect;
	public RectTransform upvoteScrollBarRect;
	public RectTransform upvoteHeartPanelRect;
	public RectTransform upvoteEmptyTipsRect;
	public RectTransform upvoteTotalNumForAndroidRect;
	public RectTransform upvoteStarRect;
	
	public int m_numRows;
	private int m_numInstancesCreated = 0;
	
	/// <summary>
	/// Each inner list is one table row. While this is null the table reports zero rows.
	/// </summary>
	private List<List<RPCMessageUpvoteItemData>> dataSource = null;
	
	private float animTime = 0.3f;
	
	public static WXCUpVoteListController GetInstance()
	{
		if(null == instance)
		{
			instance = SWBaseMononBehaviour.InitInstance<WXCUpVoteListController>(null,ProfileSceneController.GetInstance ().RootTrans);
		}
		return instance; 
	}
	
	void OnDestroy()
	{
		instance = null;
	}
	
	void Start()
	{
		// Registers the singleton as the table's data source, not necessarily this component.
		m_tableView.dataSource = WXCUpVoteListController.GetInstance ();
	}
	
	public int GetNumberOfRowsForTableView(TableView tableView)
	{
		if (null == dataSource) {
			return 0;
		}
		return dataSource.Count;
	}
	
	public float GetHeightForRowInTableView(TableView tableView, int row)
	{
		// Every row takes the template cell's height, so all rows are the same height.
		RectTransform tr = m_voteCell.transform as RectTransform;
		return tr.rect.height;
	}
	
	public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
	{
		// Reuses a pooled cell when one exists; otherwise clones the template, and the counter
		// gives each clone a distinct name.
		UpVoteCell ucell = tableView.GetReusableCell (m_voteCell.reuseIdentifier) as UpVoteCell;
		if(null == ucell)
		{
			ucell = GameObject.Instantiate<UpVoteCell>(m_voteCell);
			ucell.name="VisibleCounterCellInstance_"+ (++m_numInstancesCreated);
		}
	
		// When the row is out of range, the cell is returned with whatever items it held before.
		if (row < dataSource.Count) {
			List<RPCMessageUpvoteItemData> itemDatas = dataSource [row];
			ucell.setItemDatas (itemDatas);
		} else {
			SWLogUtil.Warn("GetCellForRowInTableView out of index");
		}
		
		return ucell;
	}
	
	public void TableViewCellVisibilityChanged(int row, bool isVisible)
	{
		if(isVisible)
		{
			UpVoteCell cell = (UpVoteCell)m_tableView.GetCellAtRow(row);
			cell.NotifyBecameVisible();
		}
	}
	
	/// <summary>
	/// The native total count is fetched on every call, hiding included. With a count above zero,
	/// showing slides the list to y 40, grows the background to 900 high, fades it in and moves the
	/// profile scene. Hiding slides the list down by its own height, then clears new flags and
	/// unloads unused assets. With no records only the slide and fade run, and the empty tip is
	/// shown instead.
	/// </summary>
	public void show(bool s)
	{
		if (null != upvoteListRect) {
			Image bgImg = upvoteBgRect.gameObject.GetComponent<Image>();				
			int totalCount = getUpVoteTotalCnt();
			if(totalCount>0)
			{
				if(s)
				{
					// Data is loaded only after the slide in has finished.
					upvoteListRect.DOAnchorPosY(40.0f,animTime).OnComplete(()=>{
						updateDataSource(null);
					});	
					Vector2 ss =  upvoteBgRect.sizeDelta;
					upvoteBgRect.sizeDelta = new Vector2(ss.x,900.0f);
					bgImg.DOFade(1.0f,animTime);
					ProfileSceneController.GetInstance().SetToUpVoteShowPosition();
					updateUpVoteTotalCnt(totalCount);
				}
				else
				{
					upvoteListRect.DOAnchorPosY(-upvoteListRect.sizeDelta.y,animTime).OnComplete(()=>{
						clearRedPoint();
						Resources.UnloadUnusedAssets();	
					});
					bgImg.DOFade(0.0f,animTime);
					ProfileSceneController.GetInstance().RestoreOiginShowPosition();
				}
				
				showHeartPanel(s);
			}
			else
			{
				if(s)
				{
					upvoteListRect.DOAnchorPosY(40.0f,animTime).OnComplete(()=>{});	
					Vector2 ss =  upvoteBgRect.sizeDelta;
					upvoteBgRect.sizeDelta = new Vector2(ss.x,900.0f);
					bgImg.DOFade(1.0f,animTime);
				}
				else
				{
					upvoteListRect.DOAnchorPosY(-upvoteListRect.sizeDelta.y,animTime).OnComplete(()=>{});	
					bgImg.DOFade(0.0f,animTime);
				}
			}
			upvoteEmptyTipsRect.gameObject.SetActive(totalCount<=0);
			
		}
	}
	
	/// <summary>
	/// Showing fades both panels in while the heart panel scales 1.1, 0.95, 1.025, then 1.0, over
	/// 0.3, 0.15, 0.15 and 0.075 seconds. Hiding scales it to zero and deactivates both objects
	/// only after that finishes. Both rects need a CanvasGroup.
	/// </summary>
	void showHeartPanel(bool s)
	{
		if (null != upvoteHeartPanelRect) {
			CanvasGroup cgDialog= upvoteHeartPanelRect.gameObject.GetComponent<CanvasGroup>();
			CanvasGroup cgStar= upvoteStarRect.gameObject.GetComponent<CanvasGroup>();
			if (s) {
				upvoteHeartPanelRect.gameObject.SetActive (true);
				upvoteStarRect.gameObject.SetActive (true);
				cgDialog.DOFade(1.0f,animTime);
				cgStar.DOFade(1.0f,animTime);
				
				upvoteStarRect.gameObject.SetActive (true);
				upvoteHeartPanelRect.DOScale (1.1f, animTime).OnComplete (() => 
				        {
							upvoteHeartPanelRect.DOScale(0.95f,animTime/2).OnComplete(()=>
							{
								upvoteHeartPanelRect.DOScale(1.025f,animTime/2).OnComplete(()=>
								{upvoteHeartPanelRect.DOScale(1.0f,animTime/4);});
							});
					});	
			} else {
				upvoteHeartPanelRect.DOScale (0.0f, animTime).OnComplete (() => 
				{
					upvoteHeartPanelRect.gameObject.SetActive (false);
					upvoteStarRect.gameObject.SetActive (false);
				});	
				cgDialog.DOFade(0.0f,animTime);
				cgStar.DOFade(0.0f,animTime);
			}
		}
	}
	
	int getUpVoteTotalCnt()
	{
		// A null native result counts as zero. Only the first integer of the reply is returned.
		PRCMessageResult result = SWNativeCaller.SendMsg (EmRpcCmd.Cmd_UpVote_U2N_GetSelfTotalNum, null);
		if (null == result) {
			return 0;
		}
		RPCMessageTwoInt res = SWProtoUtil.Deserialize<RPCMessageTwoInt> (result.data);
		int selfTotalNum = res.paraIntOne;
		int todayNum = res.paraIntTwo;
		return selfTotalNum;
	}
	
	void updateUpVoteTotalCnt(int cnt)
	{
		// Counts of 1000 or more show as "999+", and the font shrinks to 30 for the same range.
		// Platforms other than Android and iPhone update nothing.
		string showStr = cnt>=1000?"999+":cnt.ToString();
		if(Application.platform == RuntimePlatform.Android)
		{
			if (null != upvoteTotalNumForAndroidRect) {
				Text t = upvoteTotalNumForAndroidRect.GetComponent<UnityEngine.UI.Text>();
				if(cnt>999)
				{
					t.fontSize = 30;
				}
				t.text = showStr;
				SWLogUtil.Info("updateUpVoteTotalCnt "+cnt);
			} else {
				SWLogUtil.Warn("updateUpVoteTotalCnt null");
			}
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(null != upvoteHeartPanelRect)
			{
				// On iPhone the number lives in the Bubble/UpVoteNum child of the heart panel.
				Text t = upvoteHeartPanelRect.Find("Bubble/UpVoteNum").GetComponent<UnityEngine.UI.Text>();
				if(cnt>999)
				{
					t.fontSize = 30;
				}
				t.text = showStr;
			}
		}
	}
	
	/// <summary>
	/// With no list given, this fetches one from the native side synchronously and returns quietly
	/// if the reply or its decoding is null. Either way the records are regrouped into rows and the
	/// data source is re-registered. The scroll bar shows only for more than two rows before the
	/// table reloads.
	/// </summary>
	public void doUpdateDataSource(RPCMessageUpvoteList updateList=null,bool forceRefresh=false)
	{
		if (updateList == null) {
			//注意:发送给OC，然后OC反序列化
			PRCMessageResult result = SWNativeCaller.SendMsg (EmRpcCmd.Cmd_UpVote_U2N_GetSelfList, null);
			if (null == result) {
				return;
			}
			//OC发序列化数据给Unity，Unity反序列化
			RPCMessageUpvoteList res = SWProtoUtil.Deserialize<RPCMessageUpvoteList> (result.data);
			if (null == res) {
				return;
			}			
			if (null != result) {
				List<List<RPCMessageUpvoteItemData>> upvoteDataSource = getDataSourceFromOCData(res.lists);
				res = null;	
				result = null;
				m_tableView.dataSource = WXCUpVoteListController.GetInstance ();
				dataSource = null;
				dataSource = upvoteDataSource;
				upvoteScrollBarRect.gameObject.SetActive(dataSource.Count>2);
				m_tableView.ReloadData ();
			}
		} else {
			RPCMessageUpvoteList res = updateList;
			List<List<RPCMessageUpvoteItemData>> upvoteDataSource = getDataSourceFromOCData(res.lists);
			m_tableView.dataSource = WXCUpVoteListController.GetInstance ();
			dataSource = null;
			dataSource = upvoteDataSource;
			upvoteScrollBarRect.gameObject.SetActive(dataSource.Count>2);
			m_tableView.ReloadData ();
		}
	}
	
	/// <summary>
	/// Forwards to doUpdateDataSource on every platform.
	/// </summary>
	public void updateDataSource(RPCMessageUpvoteList updateList=null)
	{
		if(Application.platform == RuntimePlatform.Android)
		{
		    doUpdateDataSource(updateList);
		}
		else
		{
			doUpdateDataSource(updateList);
		}
	}
	
	/// <summary>
	/// A row fills until it holds UpVoteRowItemNum items, and the next item starts a new row. With
	/// a limit of 3, seven items give rows of 3, 3 and 1, the last added after the loop. An empty
	/// input gives no rows.
	/// </summary>
	List<List<RPCMessageUpvoteItemData>> getDataSourceFromOCData(List<RPCMessageUpvoteItemData> res)
	{
		List<List<RPCMessageUpvoteItemData>> upvoteDataSource = new List<List<RPCMessageUpvoteItemData>> ();
		int itemNum = 0;
		List<RPCMessageUpvoteItemData> rowData = new List<RPCMessageUpvoteItemData> ();
		foreach (RPCMessageUpvoteItemData item in res) {
			if (itemNum < SWDebugSettings.UpVoteRowItemNum) {
				rowData.Add (item);
				itemNum++;

			} else {
				itemNum=1;
				upvoteDataSource.Add (rowData);
				rowData = new List<RPCMessageUpvoteItemData> ();
				rowData.Add (item);
			}
		}
		
		if (rowData.Count > 0) {
			upvoteDataSource.Add (rowData);
		}
		SWLogUtil.Info ("getDataSourceFromOCData count " + upvoteDataSource.Count);
		return upvoteDataSource;
	}
	
	/// <summary>
	/// Records are scanned in row order and each new one is marked seen. Once at least one has been
	/// cleared, the first record that was already seen schedules a reload and stops the scan, so
	/// new records after it keep their flag. The reload runs on the main thread and reads
	/// dataSource at that time.
	/// </summary>
	void clearRedPoint()
	{
		bool hasReload = false;
		if (null == dataSource) {
			return;
		}
		for (int i = 0; i < dataSource.Count; i++) {
			for (int j = 0; j < dataSource[i].Count; j++) {
				RPCMessageUpvoteItemData record = dataSource [i] [j];
				if (record.isnew) {
					record.isnew = false;
					hasReload=true;

				} else if(hasReload){
				SWThreadTaskhelper.DispatchThreadTask(SWThreadTaskhelper.ThreadType.MainThread,delegate {
					int rowCnt=null==dataSource?0:dataSource.Count;
					upvoteScrollBarRect.gameObject.SetActive(rowCnt>2);

						m_tableView.ReloadData ();
					});	
					
					return;
				}
			}
		}
		
		// Reached when no early stop happened; the table reloads only if some flag was cleared.
		if (hasReload) {
			SWThreadTaskhelper.DispatchThreadTask(SWThreadTaskhelper.ThreadType.MainThread,delegate {
				int rowCnt=null==dataSource?0:dataSource.Count;
				upvoteScrollBarRect.gameObject.SetActive(rowCnt>2);

				m_tableView.ReloadData ();
			});
		}
	}
}
