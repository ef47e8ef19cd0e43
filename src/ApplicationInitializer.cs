/*
 * Base for a scene's startup singleton. Awake seeds Unity's random generator from the clock,
 * creates the AudioController singleton and hands the FeedbackCamera to the TrackPlayer, then
 * calls the subclass's Initialize. Start calls Begin, and every Update advances track playback
 * time by the frame's delta.
 */
using UnityEngine;

public abstract class ApplicationInitializer<InitializerType> : SingletonBehaviour<InitializerType> where InitializerType : SingletonBehaviour<InitializerType>
{
    public FeedbackCamera FeedbackCamera;
    public GameObject AnalyticsTracker;

    protected abstract void Initialize();
    protected abstract void Begin();

    protected ApplicationInitializer()
    {
    }

    protected static TrackPlayer TrackPlayer { get { return TrackPlayer.Instance; } }
    protected static TrackStateModel Track { get { return TrackPlayer.TrackState; } }

    public override void Awake()
    {
        base.Awake();

        // Casting the long tick count to int keeps only its low 32 bits, which still change
        // between runs.
        Random.seed = (int)System.DateTime.Now.Ticks;

        Dependencies.CreateSingleton<AudioController>();
        TrackPlayer.FeedbackCamera = FeedbackCamera;

        Initialize();
    }

    public void Start()
    {
        Begin();
    }
    
    public virtual void Update()
    {
        TrackPlayer.IncrementTimeDuringPlayback(Time.deltaTime);
    }
}
