/*
 * Recorder singleton whose four status properties all return false and whose action methods have
 * empty bodies. RefreshPause calls Initialize after the base refresh.
 */
using Welrinor;

public class WelrinorIosRecorder : WelrinorSingleton<WelrinorIosRecorder> 
{
    public bool IsRecording {
        get { return false; }
    }
    public bool ShouldRecord {
        get { return false;}
    }
    public bool HasRecording {
        get {  return false;}
    }
    public bool CanRecord
    {
        get { return false; }
    }


    protected override void RefreshPause()
    {
        base.RefreshPause();
        Initialize();
    }

    public void Initialize()
    {
       
    }
    public void StartRec()
    {
       
    }
    public void StopRec()
    {
        
    }

    public void ShareRec()
    {
    }
}
