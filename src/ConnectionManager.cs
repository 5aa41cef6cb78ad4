/*
 * Waits for the backend, then watches the database's .info/connected node and passes each boolean
 * value on to listeners. Start listens at once when FirebaseManager is already initialized;
 * otherwise it subscribes to FirebaseInitialized and unhooks itself on the first call. OnDestroy
 * removes both handlers.
 */
using System;
using Firebase;
using Firebase.Database;
using FirebaseBackend;
using UnityEngine;

/// <summary>
/// Raises FirebaseConnectionChanged whenever the database connection (.info/connected) changes.
/// </summary>
public class ConnectionManager : MonoBehaviour
{
    public event Action<bool> FirebaseConnectionChanged;

    DatabaseReference connectedRef;

    void Start()
    {
        if (FirebaseManager.IsInitialized)
            Listen();
        else
            FirebaseManager.FirebaseInitialized += OnFirebaseInitialized;
    }

    void OnDestroy()
    {
        FirebaseManager.FirebaseInitialized -= OnFirebaseInitialized;
        if (connectedRef != null)
            connectedRef.ValueChanged -= OnConnectedChanged;
    }

    void OnFirebaseInitialized(DependencyStatus status)
    {
        FirebaseManager.FirebaseInitialized -= OnFirebaseInitialized;
        Listen();
    }

    void Listen()
    {
        connectedRef = FirebaseDatabase.DefaultInstance.GetReference(".info/connected");
        connectedRef.ValueChanged += OnConnectedChanged;
    }

    void OnConnectedChanged(object sender, ValueChangedEventArgs e)
    {
        // Errors, missing snapshots and non-boolean values raise nothing.
        if (e.DatabaseError == null && e.Snapshot != null && e.Snapshot.Value is bool connected)
            FirebaseConnectionChanged?.Invoke(connected);
    }
}
