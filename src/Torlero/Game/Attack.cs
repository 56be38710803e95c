/*
 * Builds an attack's parameters from a shared static table that InitData must load before any
 * Attack is created, since every constructor calls SetAttack. SetAttack copies columns 1 to 18 of
 * the row for the attack id, then the attack's name and detail strings. When a Plays actor is
 * given, the actor then overrides power, facing and animation. SetExcetp fills the status-effect
 * fields, and SetAttack calls it when the row names an effect. InitAttack can later replace the
 * power.
 */
using Torlero.Game;
using System;
using System.Collections;

namespace Torlero.Game {
	public class Attack {
		internal int knockMode; // index of Attack

		internal String approachName; // info attack
		internal String hitName;
		internal String detail; 

		internal int hpHit;
		internal int baseId = -1;
		internal int id;
		internal int fallLength;
		internal int stateLength;
		internal int hitPause;
		internal int mpCost;
		internal int pushX;
		internal int hitLock;
		internal int hurtLength;
		internal int hitStop;
		internal int targetState;
		internal int sufferState;
		internal int hitType;
		internal int attackType;
		internal int liftSpeed;
		internal bool grab;
		internal int baseExceptionRate;
		internal int baseExceptionId;

		// Local Var
		internal int liftLength; 
		internal bool changed;
		internal int power;
		internal int direction; // Direction
		internal int animationValue;
		internal int animationType;
		internal int exceptionId = -1;
		internal int exceptionRate; // 發動機率
		internal int exceptionPower = 100; // 發動威力
		internal ArrayList hitMarkRanges = new ArrayList();
		internal int ignoreHitLock;

		public Attack(int attackId) {
			// The byte cast keeps only the low eight bits of the id. SetAttack compares the id it
			// loads with this value to set changed.
			baseId = (byte)attackId;
			SetAttack(attackId, null, 0);
		}

		public Attack(int attackId, Plays plays) {
			baseId = (byte)attackId;
			SetAttack(attackId, plays, 0);
		}

		public Attack(int attackId, Plays plays, int attackIndex) {
			baseId = (byte)attackId;
			SetAttack(attackId, plays, attackIndex);
		}

		public void SetAttack(int attackId, Plays plays, int attackIndex) {
			SetAttack(attackId, plays, attackIndex, true);
		}

		public void SetAttack(int attackId, Plays plays, int attackIndex, bool setIndex) {
			if (attackId != baseId) {
				changed = true;
			} else {
				changed = false;
			}
			id = attackId;
			fallLength = Attack.data.GetValue(attackId, 1);
			stateLength = Attack.data.GetValue(attackId, 2);
			hitPause = Attack.data.GetValue(attackId, 3);
			direction = Attack.data.GetValue(attackId, 4);
			pushX = Attack.data.GetValue(attackId, 5);
			hitLock = Attack.data.GetValue(attackId, 6);
			hurtLength = Attack.data.GetValue(attackId, 7);
			hitStop = Attack.data.GetValue(attackId, 8);
			targetState = Attack.data.GetValue(attackId, 9);
			sufferState = Attack.data.GetValue(attackId, 10);
			hitType = Attack.data.GetValue(attackId, 11);
			attackType = Attack.data.GetValue(attackId, 12);
			liftSpeed = Attack.data.GetValue(attackId, 13);
			grab = Attack.data.GetValueBoolean(attackId, 14);
			baseExceptionRate = Attack.data.GetValue(attackId, 15);
			baseExceptionId = Attack.data.GetValue(attackId, 16);
			// This table value stands only when no actor is passed; with an actor it is replaced
			// below.
			power = Attack.data.GetValue(attackId, 17);
			liftLength = Attack.data.GetValue(attackId, 18);
			// Column 16 is the status effect (0 none) and 15 its chance.
			exceptionId = -1;
			if (baseExceptionId > 0) {
				SetExcetp(baseExceptionId, baseExceptionRate, 0);
			}
			// get String
			approachName = Attack.data.DataIndex[TextInfo][attackId];
			// Both strings index DataIndex by text row first and attack id second.
			detail = Attack.data.DataIndex[TextDetail][attackId];
			// With setIndex false, the knock index and the starting animation value stay as they
			// were. The actor's prevAttackType below can still replace animationValue.
			if (setIndex) {
				knockMode = attackIndex;
				if (plays != null) {
					// An actor with roleId 0 always starts at animation value 1; other actors pass
					// on their own value.
					if (plays.roleId == 0) {
						this.animationValue = 1;
					} else {
						this.animationValue = plays.animationValue;
					}
					// Set Type Animation
					this.animationType = plays.curCycleID;
				}
			}
			if (plays != null) {
				power = plays.GetAttack();
				if (plays.IisPowerDown()) {
					power = 1;
				}

				// Set Direction
				switch (direction) {
				case -1: // Auto
					direction = plays.flip;
					break;
				case 0:
					if (plays.flip == 1) {
						direction = 0;
					} else if (plays.flip == 0) {
						direction = 1;
					}
					break;
				default:
					direction -= 1;
					break;
				}
				if (plays.prevAttackType != -1) {
					animationValue = plays.prevAttackType;
				}
			}
		}

		/// <summary>
		/// Column 15, as a percentage, scales the given value into power.
		/// </summary>
		public void InitAttack(int value) {
			// Overwrites the power SetAttack set, whether it came from column 17 or from the
			// actor.
			power = Win.GetNumCent(value, baseExceptionRate);
		}

		/// <summary>
		/// 設定發動機率
		/// </summary>
		/// <param name="id"></param>
		/// <param name="rate"></param>
		/// <param name="powerPercent"></param>
		public void SetExcetp(int id, int rate, int powerPercent) {
			exceptionId = id;
			exceptionRate = rate;
			exceptionPower = powerPercent;
			// A rate of 0 becomes 50 and a power of 0 or less becomes 100, so SetExcetp(3, 0, 0)
			// stores id 3, rate 50 and power 100.
			if (exceptionRate == 0) {
				exceptionRate = 50;
			}
			if (exceptionPower <= 0) {
				exceptionPower = 100;
			}
		}

		internal const byte TextInfo = 0; // Info Attack
		internal const byte TextDetail = 1;
		// ExcepTion DATA
		internal const int ExceptionId = 0;
		internal const int ExceptionRate = 1;
		internal const int ExceptionPower = 2;
		internal const int ExceptionCount = 3;
		// Type of Power
		internal const int PowerAtkStr = 0; // ATK_STR
		internal const int PowerDefApDef = 1; // DEF_APDEF
		internal const int PowerAtkApDef = 2; // ATK_APDEF
		internal static FinalData data;

		public static void InitData(String path) {
			// Replaces the table shared by all attacks; attacks already built keep the values they
			// copied.
			Attack.data = new FinalData(path);
		}
	}
}
