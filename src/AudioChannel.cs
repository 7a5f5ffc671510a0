/// <summary>
/// Holds an audio stream's track index and name. Both are set only in the constructor, and the
/// class offers getters only.
/// </summary>
public class AudioChannel
{

    /**
     * Class to store the track index and name of an available audio stream
     */
    private int iAudioStreamIndex;
    private string strStreamName;
    public AudioChannel(int _iAudioStreamIndex, string _strStreamName)
    {
        iAudioStreamIndex = _iAudioStreamIndex;
        strStreamName = _strStreamName;
    }

    public int GetAudioStreamIndex()
    {
        return iAudioStreamIndex;
    }
    public string GetAudioStreamName()
    {
        return strStreamName;
    }

}
