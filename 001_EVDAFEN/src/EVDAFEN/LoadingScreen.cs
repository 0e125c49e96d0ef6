/*
 * A lazily created singleton that shows a loading screen by additively loading the "LoadingScreen"
 * scene, then, after a short delay, finds its root behavior and fades it in. BecameVisible fires
 * only after that root reports it became visible, while BecameInvisible fires as soon as Hide asks
 * the root to fade out. The _isShowing flag makes repeated Show or Hide calls return without doing
 * anything.
 */
using System;
using UnityEngine;

namespace EVDAFEN
{
    public class LoadingScreen
    {
        protected bool _isShowing = false;
        protected LoadingScreenBehavior _rootObject;
        
        public event Action BecameVisible;
        public event Action BecameInvisible;
        
        public bool IsVisible 
        {
            get { return this._isShowing; }
        }
        
        public void Show()
        {
            if(this._isShowing)
            {
                return;
            }
            
            this._isShowing = true;
            UnityEngine.Application.LoadLevelAdditive("LoadingScreen");
            // PostShow runs 0.05 s later, giving the additively loaded scene's objects a moment to
            // exist before GameObject.Find searches for them.
            uFuga.Instance.Delay(0.05f, this.PostShow);
        }
        
        protected void PostShow()
        {
            var loadingScreenContent = UnityEngine.GameObject.Find("LoadingScreenContent");
            
            if (loadingScreenContent != null)
            {
                this._rootObject = loadingScreenContent.GetComponent<LoadingScreenBehavior>();
            }
            else
            {
                this._rootObject = null;
            }
            
            // When the root is not found, _isShowing stays true, so later Show calls return early
            // and BecameVisible never fires, although Hide still clears the flag.
            if(this._rootObject == null)
            {
                UnityEngine.Debug.LogError("Can't locate loading screen root");
                return;
            }
            
            this._rootObject.BecameVisible += this.OnFadeIn;
            this._rootObject.FadeIn();
        }
        
        protected void OnFadeIn()
        {
            // Unsubscribing here stops a later fade-in of the same root from raising BecameVisible
            // a second time.
            this._rootObject.BecameVisible -= this.OnFadeIn;
            
            if(this.BecameVisible != null)
            {
                this.BecameVisible();
            }
        }
        
        public void Hide()
        { 
            if(!this._isShowing)
            {
                return;
            }
            
            // BecameInvisible is raised right after FadeOut is requested, without waiting for any
            // signal from the root.
            this.HideGameObjects();
            this._isShowing = false;
            
            if(this.BecameInvisible != null)
            {
                this.BecameInvisible();
            }        
        }
        
        private void HideGameObjects()
        {
            if(this._rootObject != null)
            {
                this._rootObject.FadeOut();
            }
        }
        
        private static LoadingScreen _instance;
        
        public static LoadingScreen Instance
        {
            get
            {
                if(_instance == null)
                {
                    _instance = new LoadingScreen();
                }
                
                return _instance;
            }               
        }
    }
}
