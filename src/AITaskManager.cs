/*
 * Loads the "AITask" data table once into a single shared instance and answers lookups keyed by an
 * integer enemyType. The static constructor fills dataList through Utils.readCommonDataCSV. Each
 * getter finds the first row whose "enemyType" matches and reads one integer column from it.
 * Unlike CSVManager, no tail row is removed or checked here.
 */
using System.Collections.Generic;
using System.Collections;

/**AI动作数据管理器**/ 
public class AITaskManager
{
	public List<Hashtable> dataList;
    private static AITaskManager instance = new AITaskManager();
	private const string csvFileName = "AITask";
	
	/// <summary>
	/// The static field initializer runs before this body, so instance already exists when its list
	/// is loaded; loading happens once, on first use of the class.
	/// </summary>
	static AITaskManager(){  
        instance.loadDataList();
    }
	
	private AITaskManager(){
	}
	
	private void loadDataList(){
		dataList = Utils.readCommonDataCSV(csvFileName);  
    } 
	
	public int getEnemyTypeNum(){
		if(dataList==null)
            return 0;  
		return dataList.Count;
	}
	
	/// <summary>
	/// Linear scan that returns the first matching row, so with duplicate enemyType rows the later
	/// ones are never seen; returns null when nothing matches or the list is null.
	/// </summary>
	public Hashtable getEnemyInfo(int enemyType){
		for(int i=0;i<getEnemyTypeNum();i++){
			Hashtable info = dataList[i];
			if(info.intForKey("enemyType", 0) == enemyType)
				return info;
		}
		return null;
	}
	
	/// <summary>
	/// Each of these getters returns 0 both when no row matches and when the row lacks the column.
	/// </summary>
	public int getMove(int enemyType){
		Hashtable enemyInfo = getEnemyInfo(enemyType);
		if(enemyInfo == null)
			return 0;
		return enemyInfo.intForKey("move", 0);
	}
	
	public int getHurt(int enemyType){
		Hashtable enemyInfo = getEnemyInfo(enemyType);
		if(enemyInfo == null)
			return 0;
		return enemyInfo.intForKey("hurt", 0);
	}
	
	public int getAttack(int enemyType){
		Hashtable enemyInfo = getEnemyInfo(enemyType);
		if(enemyInfo == null)
			return 0;
		return enemyInfo.intForKey("attack", 0);
	}
	
	public int getDie(int enemyType){
		Hashtable enemyInfo = getEnemyInfo(enemyType);
		if(enemyInfo == null)
			return 0;
		return enemyInfo.intForKey("die", 0);
	}

	public static AITaskManager sharedManager(){
		return instance;
	}
	
}
