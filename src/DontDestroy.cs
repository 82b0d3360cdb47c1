/*
 * Keeps the first object of each name alive across scene loads and destroys any later object that
 * has the same name.
 */
using UnityEngine;
using System.Collections.Generic;

public class DontDestroy : MonoBehaviour 
{
  public static Dictionary<string,GameObject> objects = new Dictionary<string, GameObject>();

  void Awake()
  {
      if(objects.ContainsKey(name)) DestroyImmediate(gameObject);
      else 
        {
          DontDestroyOnLoad (this);
          objects.Add(name,gameObject);	
        }
  }

}
