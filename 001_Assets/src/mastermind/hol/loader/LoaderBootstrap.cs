using strange.extensions.context.impl;

namespace mastermind.hol.loader
{
    /*
     * I am a monobehaviour in the scene. I need to start the loader context 
     * as soon as I exist.
     * 
     * Attach me to a GameObject in the loader scene and I'll launch the context 
     * for the loader.
    */
    public class LoaderBootstrap : ContextView
    {

        /// <summary>
        /// Unity constructs MonoBehaviours itself, so setup belongs in Awake rather than this
        /// constructor.
        /// </summary>
        public LoaderBootstrap()
        {

        }

        /// <summary>
        /// Unity calls Awake before any Start, so the context exists before other scene scripts
        /// start.
        /// </summary>
        void Awake()
        {
            // Create the LoaderContext. You MUST pass in a reference to this ContextView. 
            // It is that MonoBehaviour's job to ignite the context, 
            // - i.e. kick off the injection binder and launch the view(s) and mediator(s).
            context = new LoaderContext(this);
        }
    }
}
