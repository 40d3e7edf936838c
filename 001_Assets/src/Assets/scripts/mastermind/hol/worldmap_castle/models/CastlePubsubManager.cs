/*
 * Sets up the shared Pubnub client singleton with keys from the build config and forwards incoming
 * KohCastle messages through the CastlesUpdated event. Subscribe must be called after construction
 * to join a channel. It then keeps following the Koh channel name each time the remote data model
 * reports a channel change. When switching, it leaves the old channel before joining the new one.
 */
using System;
using System.Collections.Generic;
using mastermind.gamedata.models.castles;
using Assets.scripts.mastermind.hol.chat;
using Assets.scripts.mastermind.hol.build;
using mastermind.hol.gamedata.models.chat;
using System.Linq;
using mastermind.hol.gamedata.util;
using mastermind.hol.gamedata.models;

namespace Assets.scripts.mastermind.hol.worldmap_castle.models
{
    public class CastlePubsubManager
    {
        private string _channelName;

        public CastlePubsubManager()
        {
            MMPubnubClient.Instance.Initialize(
                MMBuildConfig.ValueForKey(MMBuildConfig.PubnubPubkey),
                MMBuildConfig.ValueForKey(MMBuildConfig.PubnubSubkey),
                MMBuildConfig.ValueForKey(MMBuildConfig.PubnubSecretKey), new HolPubsubMessageMapping());
            MMPubnubClient.Instance.MessageReceived += MessageReceived;
        }

        public event CastlesUpdatedHandler CastlesUpdated;

        private void MessageReceived(string channelname, List<IPubSubMessage> messages)
        {
            // Messages are matched by exact runtime type, so subclasses of KohCastle are dropped.
            // The channel name is not checked. A batch with no castles raises no event.
            var castles = messages.Where(x => x.GetType() == typeof(KohCastle)).Cast<KohCastle>().ToList();
            if (castles.Any() && CastlesUpdated != null)
            {
                CastlesUpdated(castles);
            }
        }

        public void Subscribe()
        {
            RemoteDataModel.Instance.PubnubChannelsChanged += OnPubnubChannelsChanged;
            // Runs the handler once right away so the current channel is joined without waiting
            // for a change notification; the sender and args are not used.
            OnPubnubChannelsChanged(null, null);
        }

        private void OnPubnubChannelsChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var newChannelName = PubnubUtil.ChannelNameForType(ChannelType.Koh);
            // If the name has not changed, nothing happens, so repeated notifications do not
            // subscribe twice.
            if (newChannelName != _channelName)
            {
                if (_channelName != null)
                {
                    // The new channel is joined only inside the unsubscribe callback, whatever
                    // success value it reports. Until then _channelName still holds the old name.
                    MMPubnubClient.Instance.Unsubscribe(_channelName, (success) => 
                    {
                        _Subscribe(newChannelName);
                    });
                }
                else
                {
                    _Subscribe(newChannelName);
                }
            }
        }   
        
        private void _Subscribe(string newChannelName)
        {
            // A null channel name is kept too, so a later return to the old channel joins it again.
            _channelName = newChannelName;
            if (newChannelName != null)
            {
                MMPubnubClient.Instance.Subscribe<KohCastle>(newChannelName, (success) => {});
            }
        }
    }
}
