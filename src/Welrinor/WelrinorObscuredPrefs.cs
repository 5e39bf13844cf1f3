/*
 * Stores dates in ObscuredPrefs as tick counts and reads them back, returning a default when the
 * key is missing or the read fails.
 */
using System;

using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

namespace Welrinor
{
    public class WelrinorObscuredPrefs {

        public WelrinorObscuredPrefs () {
            
        }
        
        public static bool HasKey(string key) {
            return ObscuredPrefs.HasKey(key);
        }
        public static void SetDate(string key, DateTime value) {
            ObscuredPrefs.SetLong(key, value.Ticks);
        }
        public static DateTime GetDate(string key) {
            return GetDate(key, DateTime.MinValue);
        }
        
        /// <summary>
        /// Exceptions from the read or from building the DateTime are logged and fall through to
        /// defaulValue; the one-argument overload passes DateTime.MinValue.
        /// </summary>
        public static DateTime GetDate(string key, DateTime defaulValue) {
            
            try {
                
                if ( ObscuredPrefs.HasKey(key) ) {
                    return new DateTime(ObscuredPrefs.GetLong(key));   
                }
                
            } catch ( Exception ex) {
                WelrinorLog.Error("Invalid datetime key: ["+key+"]: " +ex.Message);
            }            
            
            return defaulValue;
        }
    }
}
