/*
 * Holds one episode's unlock and effect-played flags and converts them to and from a tab-separated
 * line of three fields: the episode key in string form, then the two booleans as text. The copy
 * constructor and Init copy all three fields from another status.
 */
using System;

public class EpisodeStatus {
    public int EpisodeID;
    public bool IsUnLock;
    public bool IsEffectPlay;

    public EpisodeStatus(int key) {
        EpisodeID = key;
        IsUnLock = false;
        IsEffectPlay = false;
    }

    public EpisodeStatus(string str) {
        this.EpisodeID = -1;
        this.IsUnLock = false;
        this.IsEffectPlay = false;
        String[] strStatus = str.Split('\t');
        // A line that does not split into exactly three fields keeps the defaults, so the ID stays
        // -1 and both flags stay false.
        if (strStatus.Length != 3) return;
        this.EpisodeID = KeyChain.StringKeyToIntKey(strStatus[0]);
        this.IsUnLock = Boolean.Parse(strStatus[1]);
        this.IsEffectPlay = Boolean.Parse(strStatus[2]);
    }

    public EpisodeStatus(EpisodeStatus status) {
        Init(status);
    }

    public void Init(EpisodeStatus status) {
		this.EpisodeID = status.EpisodeID;
        this.IsUnLock = status.IsUnLock;
        this.IsEffectPlay = status.IsEffectPlay;
    }

    public void Unlock() {
        IsUnLock = true;
    }

    public void EffectPlay() {
        IsEffectPlay = true;
    }


    public override string ToString() {
        return KeyChain.IntKeyToStringKey(EpisodeID) + "\t"
             + IsUnLock.ToString() + "\t"
             + IsEffectPlay.ToString();
    }
}
