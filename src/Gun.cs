using UnityEngine;

// Tracks current wepaon status and implements behavior for loading and reloading.
[System.Serializable]
public class Gun {
    public string Name;
    public string Desc;
    public float FireCooldown;
    public Transform Projectile;
    public float MuzzleSpeed;
    public float Range;
    public int Ammo;

    // Time to reload in seconds
    public float ReloadTime;
    
    // Time afert firing before controls come alive,
    // causes a delay before reloading
    public float RefireDelay;
    
    public float Kickback;
    public float Kicktime;
    public bool Automatic;
    
    public Transform MuzzleFlashPrefab;
    
    [HideInInspector]
    public int loadedAmmo;
    
    public bool isEmpty() {
        // A count of zero or below counts as empty.
        return loadedAmmo <= 0;
    }

    public bool isFull() {
        // Exact match only, so a count above Ammo does not count as full.
        return loadedAmmo == Ammo;
    }

    public void Reload() {
        loadedAmmo = Ammo;
    }
}
