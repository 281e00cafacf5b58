/*
 * Immutable pair of a category number, which selects SoundBase's prefab name format, and a file
 * number within that category.
 */
using UnityEngine;

/*******************************
 * Class holding the soundID
 * ****************************/

public class SoundFile
{
	int m_soundIndex;
	int m_soundTypeID;
	
	public SoundFile(int soundType, int soundIndex)
	{
	    m_soundTypeID = soundType;
		m_soundIndex = soundIndex;
	}
	
    #region Properties
	    public int SoundType
	    {
	        get { return m_soundTypeID; }
	    }

	    public int SoundIndex
	    {
	        get { return m_soundIndex; }
	    }

	#endregion
}
