/*
 * A generic singleton base for MonoBehaviours. Instance lazily finds an existing T in the scene.
 * Awake destroys any object that wakes while another T already exists, registers the first one,
 * optionally keeps it across scene loads, and calls Init. Subclasses override Init and OnQuit
 * instead of Awake and OnApplicationQuit.
 */
using UnityEngine;

public class MonoManager<T> : MonoBehaviour where T : MonoManager<T> {
	[SerializeField]
	private bool _loadingProtected;

	private static T _instance;
	public static T Instance { 
		get { 
			if(MonoManager<T>._instance == null){
				MonoManager<T>._instance = (T)FindObjectOfType(typeof(T));	
			}
			return MonoManager<T>._instance; 
		}
	}

	void Awake() {
		// With more than one T present, the waking object destroys itself and clears the cached
		// instance, so Instance searches again on its next use.
		if (FindObjectsOfType(typeof(T)).Length > 1) {
			DestroyImmediate(gameObject);
			MonoManager<T>._instance = null;
		}else {
			if(MonoManager<T>._instance == null) {
				MonoManager<T>._instance = (T)this;
			}
			if(this._loadingProtected) {
				// DontDestroyOnLoad is applied to the registered instance's object, as chosen by
				// the serialized flag.
				DontDestroyOnLoad(MonoManager<T>._instance.gameObject);
			}
			Init();
		}
	}
	protected virtual void Init(){
		
	}
	public static T CreateInstance() {
		if(FindObjectsOfType(typeof(T)).Length <= 0){
			System.Type type = typeof(T);
			// The GameObject constructor adds component T; returns null if any T already exists.
			return new GameObject(type.Name, type).GetComponent<T>();	
		}
		
		else{
			return null;	
		}
		
	}
	void OnApplicationQuit() {
		OnQuit ();
		// Uses Instance, which can search the scene again if the cache was cleared.
		Destroy(MonoManager<T>.Instance.gameObject);
		MonoManager<T>._instance = null;
	}
	protected virtual void OnQuit(){
		
	}
}
