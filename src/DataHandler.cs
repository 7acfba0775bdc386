/*
 * Saves game flags and scores to Unity PlayerPrefs under fixed string keys and reads them back.
 * Booleans are stored as the strings "True" or "False" and parsed with Convert.ToBoolean. Each
 * boolean getter catches parse failures and returns a default, which also covers keys never
 * written. Integers use PlayerPrefs' own int storage. The methods share no state beyond the
 * PlayerPrefs store, so they can be called in any order.
 */
using System;
using System.Text;
using UnityEngine;

public static class DataHandler {

    public static void SetGamePlayedOnceStatus(bool pbStatus) {
        PlayerPrefs.SetString("GamePlayedOnce", "" + pbStatus);
    }

    public static bool GetGamePlayedOnceStatus() {
        bool lbActualStatus;
        // A missing key reads as an empty string, which Convert.ToBoolean rejects with an
        // exception. The catch then reports false, so a first launch counts as never played.
        try {
            lbActualStatus = System.Convert.ToBoolean(PlayerPrefs.GetString("GamePlayedOnce"));
        }
        catch (Exception) {
            lbActualStatus = false;
        }
        return lbActualStatus;
    }

    public static void SetSoundStatus(bool pbStatus) {
        PlayerPrefs.SetString("SoundStatus", "" + pbStatus);
    }

    public static bool GetSoundStatus() {
        bool lbActualStatus;
        try {
            lbActualStatus = System.Convert.ToBoolean(PlayerPrefs.GetString("SoundStatus"));
        }
        catch (Exception) {
            // Unlike the other flags, sound defaults to on when nothing has been saved yet.
            lbActualStatus = true;
        }
        return lbActualStatus;
    }

    public static void SetLevelCompleted(int piLevel) {
        PlayerPrefs.SetInt("LevelCompleted", piLevel);
    }

    public static int GetLevelCompleted() {
        // GetInt returns 0 for an absent key, so a fresh install reports level 0 as completed.
        return PlayerPrefs.GetInt("LevelCompleted");
    }

    public static void SetIsAdsRemoved(bool pbIsRemoved) {
        PlayerPrefs.SetString("IsAdsRemoved", "" + pbIsRemoved);
    }

    public static bool GetIsAdsRemoved() {
        bool lbActualStatus;
        try {
            lbActualStatus = System.Convert.ToBoolean(PlayerPrefs.GetString("IsAdsRemoved"));
        }
        catch (Exception) {
            lbActualStatus = false;
        }
        return lbActualStatus;
    }

    public static void SetLevelBestScore(int piBestSCore) {
        PlayerPrefs.SetInt("LevelBestScore", piBestSCore);
    }

    public static int GetLevelBestScore() {
        return PlayerPrefs.GetInt("LevelBestScore");
    }

    public static void SetLevelAchievedScore(byte piLevelNumber, int piScore) {
        // The key is built per level, so level 3 is stored under "Level3Score". The byte parameter
        // limits level numbers to 0 through 255.
        PlayerPrefs.SetInt("Level" + piLevelNumber + "Score", piScore);
    }

    public static uint GetLevelAchievedScore(byte piLevelNumber) {
        // Reads the same per-level key, and a level with no saved score reads as 0.
        return (uint)PlayerPrefs.GetInt("Level" + piLevelNumber + "Score");
    }

    public static void SetIsGameOver(bool pbIsGameOver) {
        PlayerPrefs.SetString("IsGameOver", "" + pbIsGameOver);
    }

    public static bool GetIsGameOver() {
        bool lbActualStatus;
        try {
            lbActualStatus = System.Convert.ToBoolean(PlayerPrefs.GetString("IsGameOver"));
        }
        catch (Exception) {
            lbActualStatus = false;
        }
        return lbActualStatus;
    }

    public static void SetStateSavedStatus(bool pbIsStateSaved) {
        PlayerPrefs.SetString("IsStateSaved", "" + pbIsStateSaved);
    }

    public static bool GetStateSavedStatus() {
        bool lbActualStatus;
        try {
            lbActualStatus = System.Convert.ToBoolean(PlayerPrefs.GetString("IsStateSaved"));
        }
        catch (Exception) {
            lbActualStatus = false;
        }
        return lbActualStatus;
    }
}
