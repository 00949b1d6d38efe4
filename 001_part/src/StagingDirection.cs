using UnityEngine;

/// <summary>
/// By default a direction does nothing and reports finished at once, so subclasses override only
/// what they need.
/// </summary>
public abstract class StagingDirection : MusicalElement
{
    public virtual void OnBegin()
    {
        // Called at the first time this instance becomes activated. This can be used for an initialization. specify the default parameters.
    }

    public virtual void OnEnd()
    {
        // Called at the end of the active duration for this instance.
    }

    public virtual void Update()
    {
    }
    
    public virtual bool IsFinished() 
    {
        return true;
    }

    public virtual StagingDirectionEnum GetEnum()
    {
        return StagingDirectionEnum.None;
    }
}
