/*
 * Tracks how much of one game item the player holds as two ledgers of per-reason totals tied to a
 * Profile_GameItem: one for amounts added and one for amounts subtracted. The balance is never
 * stored; Remain is recomputed each time as the sum of the add ledger minus the sum of the
 * subtract ledger. Items round-trip through one tab-separated line: ToString writes the profile
 * key, then every add total, then every subtract total, in enum order, and the string constructor
 * reads that same layout back. Merge folds another item's ledgers into this one, following rules
 * set by the merge type.
 */
using System;

public class GameItem
{
    private Profile_GameItem m_Profile;
    /// <summary>
    /// Indexed by (int)GameItemAddReason, with length GameItemAddReason.Count, so each add reason
    /// keeps its own running total; m_SubtractedAmount works the same way for subtract reasons.
    /// </summary>
    private int[] m_AddedAmount;
    private int[] m_SubtractedAmount;

    public GameItem(Profile_GameItem profile)
	{
        this.m_Profile = profile;
        // A new item starts with every reason's total at 0, so its Remain is 0.
        this.m_AddedAmount = new int[(int)GameItemAddReason.Count];
        this.m_AddedAmount.Initialize();
        this.m_SubtractedAmount = new int[(int)GameItemSubtractReason.Count];
        this.m_SubtractedAmount.Initialize();
    }

	/// <summary>
	/// Copies both ledgers element by element into new arrays, so AddValue or SubValue on the copy
	/// leaves target unchanged; only the profile reference is shared.
	/// </summary>
	public GameItem(GameItem target)
	{
        this.m_Profile = target.m_Profile;
        this.m_AddedAmount = new int[(int)GameItemAddReason.Count];
        for (int i=0; i < (int)GameItemAddReason.Count;i++)
        {
            this.m_AddedAmount[i] = target.m_AddedAmount[i];
        }
        this.m_SubtractedAmount = new int[(int)GameItemSubtractReason.Count];
        for (int i = 0; i < (int)GameItemSubtractReason.Count; i++)
        {
            this.m_SubtractedAmount[i] = target.m_SubtractedAmount[i];
        }
    }

	public GameItem(string str)
	{
        // The expected layout is one key field, then the add totals, then the subtract totals;
        // with 2 add reasons and 3 subtract reasons, for example, a line must have 6 fields.
        string[] splitString = str.Split(new char[] {'\t'});
		if(splitString.Length != (1+(int)GameItemAddReason.Count+(int)GameItemSubtractReason.Count))	
			return;

		int key = KeyChain.StringKeyToIntKey(splitString[0]); 
		// FindGameItemProfile returns null for an unknown key, and ID then reports -1.
		this.m_Profile = ProfileDB.FindGameItemProfile(key);

        this.m_AddedAmount = new int[(int)GameItemAddReason.Count];
		for(int i=0;i<this.m_AddedAmount.Length;i++)
		{
			// int.Parse throws a FormatException when a field is not a whole number.
			this.m_AddedAmount[i] = int.Parse(splitString[1+i]);
		}
		
		this.m_SubtractedAmount = new int[(int)GameItemSubtractReason.Count]; 
		for(int i=0;i<this.m_SubtractedAmount.Length;i++)
		{
			// Subtract totals begin right after the add fields; with 2 add reasons, subtract index
			// 0 reads field 3.
			this.m_SubtractedAmount[i] = int.Parse(splitString[1+this.m_AddedAmount.Length+i]);
		}
	}
	
	public int ID
	{
		get
		{
            // -1 stands for an item without a profile.
            if (this.m_Profile == null)
                return -1;
            return this.m_Profile.ID;
		}
	}

    public Profile_GameItem Profile {
        get {
            return m_Profile;
        }
    }
	
	public int Remain
    {
        get
        {
            // Derived on every read; for example, add totals of 10 and 5 with a subtract total of
            // 3 give 12.
            return Income - Expenditure;
        }
    }

    public int Income
    {
        get
        {
            int sum = 0;
            foreach(int value in m_AddedAmount)
                sum += value;
            return sum;
        }
    }

    public int Expenditure
    {
        get
        {
            int sum = 0;
            foreach(int value in m_SubtractedAmount)
                sum += value;
            return sum;
        }
    }

	public override string ToString()
	{
		string result = KeyChain.IntKeyToStringKey(this.m_Profile.ID);
		foreach(int value in this.m_AddedAmount)
			result += "\t" + value.ToString();
		foreach(int value in this.m_SubtractedAmount)
			result += "\t" + value.ToString();
		return result;
	}

    public void AddValue(GameItemAddReason reason, int val)
    {
        // The reason's integer value must be below GameItemAddReason.Count to index the ledger.
        this.m_AddedAmount[(int)reason] += val;
    }

    public void SubValue(GameItemSubtractReason reason, int val)
    {
        // A subtraction is recorded by increasing the matching subtract total, which lowers
        // Remain.
        this.m_SubtractedAmount[(int)reason] += val;
    }

    public void SetValue(GameItemSetReason reason, int val)
    {
        // Moves Remain to val by booking only the difference under the reason that matches the set
        // reason; with GamePlay, Remain 7 and val 5 add 2 to Consume, while Remain 3 and val 5 add
        // 2 to Obtain. Equal values, or a reason outside the two cases, change nothing.
        int currentRemain = Remain;
        if (currentRemain > val)
        {
            switch (reason)
            {
                case GameItemSetReason.GamePlay:
                    this.SubValue(GameItemSubtractReason.Consume, currentRemain - val);
                    break;
                case GameItemSetReason.CrackGuard:
                    this.SubValue(GameItemSubtractReason.CrackGuard, currentRemain - val);
                    break;
            }
        }
        else if (currentRemain < val)
        {
            switch (reason)
            {
                case GameItemSetReason.GamePlay:
                    this.AddValue(GameItemAddReason.Obtain, val - currentRemain);
                    break;
                case GameItemSetReason.CrackGuard:
                    this.AddValue(GameItemAddReason.CrackGuard, val - currentRemain);
                    break;
            }
        }
    }

	public void Merge(GameItem otherItem, GameItemMergeType mergeType)
	{
		switch(mergeType)
		{
			// Currency merges sum every per-reason total from both sides, so the merged Remain
			// equals the two Remains added together.
			case GameItemMergeType.Currency:
				for(int i=0;i<(int)GameItemAddReason.Count;i++)
				{
					this.m_AddedAmount[i] += otherItem.m_AddedAmount[i];
				}
			
				for(int i=0;i<(int)GameItemSubtractReason.Count;i++)
				{
					this.m_SubtractedAmount[i] += otherItem.m_SubtractedAmount[i];
				}
				
				break;
				
			case GameItemMergeType.Character:
                // Character and Flag merges keep the larger value for each add total and leave
                // subtract totals alone; for example, add totals {3,0} and {1,4} become {3,4}.
                for (int i = 0; i < (int)GameItemAddReason.Count; i++)
                {
                    if (this.m_AddedAmount[i] < otherItem.m_AddedAmount[i])
                    {
                        this.m_AddedAmount[i] = otherItem.m_AddedAmount[i];
                    }
                }
                break;
				
			case GameItemMergeType.Flag:
                for (int i = 0; i < (int)GameItemAddReason.Count; i++)
                {
                    if (this.m_AddedAmount[i] < otherItem.m_AddedAmount[i])
                    {
                        this.m_AddedAmount[i] = otherItem.m_AddedAmount[i];
                    }
                }
				break;
		}
	}
}
