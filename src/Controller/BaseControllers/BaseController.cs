/*
 * Base for the UI controllers. It forwards Unity's Awake, OnEnable, OnDisable and OnDestroy
 * messages to the overridable hooks Init, OnEnableController, OnDisableController and Dispose.
 * Update polls Escape to call OnBackPressed, which quits the application unless overridden.
 */
using UnityEngine;
using Utils;

namespace Controller.BaseControllers{
    public class BaseController : MonoBehaviour
    {
        void Awake()
        {
            Init();
        }

        protected virtual void Init()
        {
        
        }
    
        protected virtual void Dispose()
        {
        
        }
    
        void OnEnable()
        {
            OnEnableController();
        }

        void OnDisable()
        {
            OnDisableController();
        }

        void OnDestroy()
        {
            Dispose();
        }
    
        protected virtual void OnEnableController()
        {
        
        }
    
        protected virtual void OnDisableController(){
        
        }
    
        protected virtual void OnBackPressed(){
            Application.Quit ();
        }
    
        public void destroyController()
        {
            NavigationController.DestroyController(gameObject);
        }
    
        /// <summary>
        /// Subclasses that override Update must call the base to keep the Escape check.
        /// </summary>
        public virtual void Update()
        {
            if(Input.GetKeyDown(KeyCode.Escape))
            {
                OnBackPressed();
            }
        }
    }
}
