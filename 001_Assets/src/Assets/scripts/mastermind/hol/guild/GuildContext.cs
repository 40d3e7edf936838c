/*
 * Strange context for the guild scene. It binds each guild view to its mediator, registers the
 * guild signals as injectable singletons, and maps four signals to the commands they start.
 * CreateGuildSignal is bound cross-context, so other contexts share the same instance. On removal,
 * both its command binding and its injection binding are undone before the base teardown runs.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.guild.commands;
using Assets.scripts.mastermind.hol.guild.join;
using Assets.scripts.mastermind.hol.guild.member;
using Assets.scripts.mastermind.hol.guild.member.manage;
using Assets.scripts.mastermind.hol.guild.member.members;
using Assets.scripts.mastermind.hol.guild.member.posts;
using mastermind.hol.common;
using strange.extensions.command.impl;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.guild
{
    internal class GuildContext : ContentContext
    {
        public GuildContext(MonoBehaviour contextView) : base(contextView) { }

        protected override void mapBindings()
        {
            // Base bindings go first, so the guild mappings below are added on top of the shared
            // content setup.
            base.mapBindings();

            mediationBinder.Bind<GuildView>().To<GuildMediator>();
            mediationBinder.Bind<GuildJoinView>().To<GuildJoinMediator>();
            mediationBinder.Bind<GuildJoinCellView>().To<GuildJoinCellMediator>();
            mediationBinder.Bind<GuildMemberView>().To<GuildMemberMediator>();
            mediationBinder.Bind<GuildMemberCellView>().To<GuildMemberCellMediator>();
            mediationBinder.Bind<GuildRequesterCellView>().To<GuildRequesterCellMediator>();
            mediationBinder.Bind<GuildPostsCellView>().To<GuildPostsCellMediator>();
            mediationBinder.Bind<GuildPostsView>().To<GuildPostsMediator>();

            // Cross-context, so one instance is shared with other contexts; this is why OnRemove
            // unbinds it explicitly.
            injectionBinder.Bind<CreateGuildSignal>().ToSingleton().CrossContext();
            injectionBinder.Bind<GetGuildInfoSignal>().ToSingleton();
            injectionBinder.Bind<SearchGuildJoinListSignal>().ToSingleton();
            // The two selection signals are injectable only; no command is mapped to them, so only
            // subscribed listeners react to them.
            injectionBinder.Bind<GuildMemberSelectedSignal>().ToSingleton();
            injectionBinder.Bind<GuildRequestSelectedSignal>().ToSingleton();
            // These four must be singletons so that GuildMediator dispatches the same instances
            // the join and member mediators listen on.
            injectionBinder.Bind<ActivateGuildJoinViewSignal>().ToSingleton();
            injectionBinder.Bind<DeactivateGuildJoinViewSignal>().ToSingleton();
            injectionBinder.Bind<ActivateGuildMemberViewSignal>().ToSingleton();
            injectionBinder.Bind<DeactivateGuildMemberViewSignal>().ToSingleton();

            commandBinder.Bind<StartSignal>().To<GuildStartupCommand>();
            commandBinder.Bind<CreateGuildSignal>().To<CreateGuildCommand>();
            commandBinder.Bind<GetGuildInfoSignal>().To<GetGuildInfoCommand>();
            commandBinder.Bind<SearchGuildJoinListSignal>().To<SearchGuildListCommand>();
        }

        public override void OnRemove()
        {
            commandBinder.Unbind<CreateGuildSignal>();
            injectionBinder.Unbind<CreateGuildSignal>();

            base.OnRemove();
        }
    }
}
