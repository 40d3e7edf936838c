/*
 * Holds an asset bundle together with its raw bytes and an MD5 hash string, and releases all three
 * through the standard dispose pattern.
 */
using System;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.common
{
    /// <summary>
    /// Generic container for AssetBundle, md5 hash, and bytes
    /// </summary>
    internal class BundleContents : IDisposable
    {
        public string MD5Hash;
        public AssetBundle AssetBundle;
        public byte[] Bytes;

        private bool disposed = false;

        public BundleContents()
        {}

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize( this );
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls return here, so the bundle is unloaded at most once.
            if ( disposed )
                return; 

            if ( disposing )
            {
                // Free any managed objects
                if ( AssetBundle != null )
                {
                    // Passing false unloads the bundle itself but leaves assets already loaded
                    // from it in memory.
                    AssetBundle.Unload( false );
                    AssetBundle = null;
                }
                Bytes = null;
                MD5Hash = null;
            }
                       
            disposed = true;
        }
    }   
}
