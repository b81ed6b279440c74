/*
 * Shows a list of players in a small pool of row objects, at most eight, while an optional
 * UIWrapGrid is given the full list length. Rows do not hold players: Init hands each row an index
 * and GetPlayerAtIndex, so a row shows whatever _filteredList holds at that index. Sort and Filter
 * change _filteredList and then refresh the rows, and ReloadPlayers syncs the list with a new set.
 * Selecting a row opens the player info screen with the list rotated to start at the chosen
 * player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.wellezo.sps.actions;
using com.wellezo.sps.entity;
using UI.Scripts.Gui.Lib;
using UnityEngine;

[RequireComponent(typeof (UIGrid))]
public class UIPlayerGrid : MonoBehaviour
{
    public GameObject			prefab;
    private UIGrid              _playerGrid;
    private List< NFLPlayer >   _players;
    private List<GameObject>	UIList;
    /// <summary>
    /// Size of the row pool; longer lists are passed to the wrap grid as a virtual count.
    /// </summary>
    private int         m_numRealRowsToDisplay          = 8;
    private List< NFLPlayer >   _filteredList           = null;
    /// <summary>
    /// Last comparison passed to the toggling Sort; because Awake seeds it with SortByName, the
    /// first Sort(SortByName) call already gives reversed order.
    /// </summary>
    private Comparison<NFLPlayer> previousSort;
    
    private UIWrapGrid m_WrapGrid           = null;
    private List<UIDataRow> m_DataRows      = null;
    
	private void Awake()
	{
		_playerGrid = GetComponent<UIGrid>();
        m_WrapGrid  = GetComponent<UIWrapGrid>();
		UIList = new List<GameObject>();
        previousSort = NFLPlayer.SortByName;
    }

    public void Init(List<NFLPlayer> list)
    {
        if(list == null)
        {
            return;
        }
        
        m_DataRows      = new List<UIDataRow>();
        _players		= list;
        // This is the same list object, not a copy, so sorting while no filter is active reorders
        // _players as well.
        _filteredList   = _players;
        
        GameObject game;
        
        // For example 20 players build 8 rows and give the wrap grid a virtual count of 20, while
        // 5 players build 5 rows.
        int count = Mathf.Min(_filteredList.Count, m_numRealRowsToDisplay);
        
        for(int i = 0; i < count; i++)
        {
            game = NGUITools.AddChild(this.gameObject, prefab);
            UserTeamPlayerData player = game.GetComponent<UserTeamPlayerData>();
            if(player != null)
            {
                // The row reads its player through this getter at its index, so it follows later
                // sorts and filters without being handed a player.
                player.getNFLPlayerData = GetPlayerAtIndex;
                player.SetDataIndex(i);
            }
            
            TrainingRow row = game.GetComponent<TrainingRow>();
            if(row != null)
            {
                row.getNFLPlayerData = GetPlayerAtIndex;
                row.SetDataIndex(i);
            }
            
            game.name = i.ToString ("0000");
            
            IPlayerInfoSource infoSource = game.GetComponent(typeof(IPlayerInfoSource)) as IPlayerInfoSource;
            if(infoSource != null)
            {
                infoSource.SetPlayerSelectedCallback(new PlayerSelectedDelegate(OnPlayerSelected));
            }
            
            UIDataRow dataRow = game.GetComponent<UIDataRow>();
            if(dataRow)
            {
                dataRow.SetDataIndex(i);
                m_DataRows.Add(dataRow);
            }
        
            UIList.Add(game);
        }
        
        _playerGrid.Reposition();
        
        if(m_WrapGrid != null)
        {
            m_WrapGrid.SetNumVirtualItems(_filteredList.Count, m_numRealRowsToDisplay, 0);
        }
     }

    private NFLPlayer GetPlayerAtIndex(int index)
    {
        if(_filteredList != null && index >= 0 && index < _filteredList.Count)
        {
            return _filteredList[index];
        }
        return null;
    }

    public void ReloadPlayers(List<NFLPlayer> players)
    {
        foreach (NFLPlayer p in players)
        {
            // Contains uses equality of the player objects; surviving players keep their order and
            // new ones are appended at the end.
            if (!_players.Contains(p))
                _players.Add(p);
        }
        
        // now check if we deleted any
        List<NFLPlayer> deletedplayers = new List<NFLPlayer>();
        foreach (NFLPlayer p in _players)
        {
            if (!players.Contains(p))
                deletedplayers.Add(p);
        }

        foreach (NFLPlayer p in deletedplayers)
        {
            _players.Remove(p);
        }

        // Clears any active filter; the row pool is not rebuilt and keeps the size it got in Init.
        _filteredList   = _players;

        if(m_WrapGrid != null)
        {
            m_WrapGrid.RescaleList(_filteredList.Count);
        }
    }
    
    public void RefreshDataRows()
    {
        if(m_DataRows != null)
        {
            // update data rows
            foreach(UIDataRow dataRow in m_DataRows)
            {
                dataRow.RefreshDataIndex();
            }
        }
    }
    
    public void OnPlayerSelected(NFLPlayer selectedPlayer,  string substate)
    {
        if (selectedPlayer == null)
            return;

        // Matches by id, not reference, so a different object with the same id is still found; if
        // none matches the index is -1, the list stays empty and no info screen opens.
        int index = _players.FindIndex(delegate(NFLPlayer player) {return player.UserPlayerId == selectedPlayer.UserPlayerId;});

        List <NFLPlayer> newList = new List<NFLPlayer>();

        // Builds the list from the selected index to the end and then wraps to the start: with A,
        // B, C, D and C selected it is C, D, A, B; filtered-out players are included because
        // _players is used.
        for (int i = index; i >= 0 && i < _players.Count; i++)
        {
            // A selected player with an empty id adds nothing, so no info screen opens, but the
            // state change below is still raised.
            if (selectedPlayer.UserPlayerId != string.Empty)
                newList.Add(_players[i]);
        }

        for (int j = 0; j < index; j++)
        {
            if (selectedPlayer.UserPlayerId != string.Empty)
                newList.Add(_players[j]);
        }

        if (newList.Count > 0)
        {
            GUIFlowManager.Instance.ShowInfoScreen("PLAYER_INFO", GUIFlowManager.TransitionMetadataType.NFLPlayerList, newList, substate);
        }

        GUIFlowManager.RaiseStateChanged("substate", "substate" + substate);
    }

	public void Sort(Comparison<NFLPlayer> func, bool reverse)
	{
		if(_filteredList != null)
		{
			_filteredList.Sort(func);
			if(reverse)
			{
				_filteredList.Reverse();
			}

            UpdateSort();
		}
	}
	
    /// <summary>
    /// This function auto-toggles reverse, so you don't need to implement it
    /// </summary>
    public void Sort(Comparison<NFLPlayer> func)
    {
    	if(_filteredList != null)
    	{
    		_filteredList.Sort(func);
    		// Delegate equality compares target and method, so passing the same comparison twice
    		// reverses the list and clears previousSort, and a third call sorts ascending again.
    		if(func == previousSort)
    		{
    			_filteredList.Reverse();
    			previousSort = null;
    		}
    		else
    			previousSort = func;
            
            UpdateSort();
    	}
    }

    public void UpdateSort()
    {
        for(int i = 0; i < UIList.Count; i++)
        {
            // Rows past the list length are hidden, and RefreshDataRows then makes each UIDataRow
            // reread the player at its index.
            UIList[i].SetActive((i < _filteredList.Count));
        }

        RefreshDataRows();
    }
    
    public void Filter(Func<NFLPlayer, bool> func)
    {
        // A null filter restores the whole list as the same object as _players.
        _filteredList   = _players;
        
        if(func != null)
        {
            _filteredList = _players.Where(func).ToList();
        }

        // Pushes data straight into rows by position; past the pool's last row a player gets no
        // row here.
        for(int i = 0; i < _filteredList.Count && i < UIList.Count; i++)
        {
            UIList[i].SetActive(true);

            UserTeamPlayerData  playerData   = UIList[i].GetComponent<UserTeamPlayerData>();
            if(playerData != null)
            {
                playerData.SetData(_filteredList[i]);
            }

            TrainingRow row  = UIList[i].GetComponent<TrainingRow>();
            if(row != null)
            {
                row.SetData(_filteredList[i]);
            }
        }
        
        for(int i = _filteredList.Count; i < UIList.Count; i++)
        {
            UIList[i].SetActive(false);
        }
    }
}
