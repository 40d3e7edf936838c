/*
 * Builds commands for the battle model. Each method asks its singleton command map for an
 * instance, keeps it only if it has the exact class the caller needs, and otherwise makes a plain
 * one. It then initializes the command with the given arguments and returns it.
 */
using System.Collections.Generic;
using mastermind.hol.battlesim.commands.effects;
using mastermind.hol.battlesim.commands.visualfx;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models.battle;

namespace mastermind.hol.battlesim.commands
{
	/// <summary>
	/// Makes effect and visual effect commands of the classes registered in the command maps,
	/// falling back to the simulation's own.
	/// </summary>
	public static class BattleCommandFactory
	{
		public static IVisualFxCommand CreateVisualFxCommand(IBattleCharacter caster, ICommandTarget target, ICommandTarget effectOrigin, LeveledEffect effect, List<IStaticVisualFx> staticVisualFxList)
		{
			// If the map returns null or an object of another class, the as-cast yields null and a
			// new VisualFxCommand is used, so the result is never null.
			VisualFxCommand command = VisualFxCommandMap.Instance.Create<IVisualFxCommand>(0) as VisualFxCommand ?? new VisualFxCommand();
			command.Initialize(caster, target, effectOrigin, effect, staticVisualFxList);
			return command;
		}

		public static ProjectileEffectCommand CreateProjectileEffectCommand(LeveledEffect effect, IBattleCharacter caster, ICommandTarget target, ICommandTarget origin)
		{
			ProjectileEffectCommand command = EffectCommandMap.Instance.Create<IEffectCommand>(EffectBehavior.Projectile) as ProjectileEffectCommand ?? new ProjectileEffectCommand();
			command.Initialize(effect, caster, target, origin);
			return command;
		}
	}
}
