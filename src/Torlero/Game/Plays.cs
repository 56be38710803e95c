/*
 * Models the actors on a map (fighters, objects, partners, items, bullets and UI pieces) as
 * Animation subclasses that carry stats, a per-frame state machine, attack collision and timed
 * status effects. Stats come from the shared FinalData table, which the static InitData(string)
 * must load before any Plays(int) is built. That constructor then scales the stats, loads the
 * actor's script and starts its entry 0. Each frame Updata advances the current state, moves the
 * actor and runs NpcFight or RoleFight, which call InitSuffer on every victim whose body overlaps
 * the attack box; InitSuffer applies damage, knock direction, grabs and the next state. UpData2
 * counts down the life, cool-down, invincibility and hit-lock timers. Draw renders sprite, ground
 * shadow, afterimages and hp bar, and in gameMode 2 ticks status effects through RunException;
 * much state is shared through Win statics such as the camera offsets, Win.animations and
 * Win.player.
 */
using System;
using System.Collections;
using System.Text;

namespace Torlero.Game
{
    /// <summary>
    /// Actor built on Animation. curFrame, flip, worldX/worldY, curPosX/curPosY and the script
    /// fields are inherited. Most position changes in this class add the same amount to both the
    /// world and the cur coordinates, so the two stay in step.
    /// </summary>
    public class Plays : Animation
    {
        /// <summary>
        /// Type codes are compared against type throughout. Bullets (10) and UI (12) are not
        /// consecutive with the others, so do not treat the codes as a dense range.
        /// </summary>
        internal const byte TypeRole = 0;

        internal const byte TypeEnemy = 1;

        internal const byte TypeObject = 2;

        internal const byte TypePartner = 3;

        internal const byte TypeItem = 4;

        internal const byte TypeEffect = 5;

        internal const byte TypeBullet = 10;

        internal const byte TypeUI = 12;

        /// <summary>
        /// Action indices for SetAction: 0 stand, 1 walk, 2 hurt, 4 rising, 5 falling, 6 lying.
        /// Updata and InitSuffer pass the literal numbers rather than these names, so renumbering a
        /// constant does not change what they play.
        /// </summary>
        internal const byte ActionStand = 0;

        internal const byte ActionWalk = 1;

        internal const byte ActionHurt = 2;

        internal const byte ActionHurtAir = 3;

        internal const byte ActionFlyUp = 4;

        internal const byte ActionFlyDown = 5;

        internal const byte ActionLie = 6;

        /// <summary>
        /// State codes that Updata matches by number. They are not declared in numeric order: for
        /// example, StateWhirl is 9 but is declared after StateBlown (26). The player branch of
        /// Updata treats states below 2 as free to stand or walk.
        /// </summary>
        internal const byte StateStand = 0;

        internal const byte StateWalk = 1;

        internal const byte StateHurt = 2;

        internal const byte StateKnockBack = 3;

        internal const byte StateFly = 4;

        internal const byte StateBounce = 5;

        internal const byte StateFall = 6;

        internal const byte StateAttack = 7;

        internal const byte StateSkill = 8;

        /// <summary>
        /// Updata handles the codes 22 to 27 as airborne or landing states: 22 and 26 fly through
        /// UpdateFly, 23 slams into a bounce, 24 spins, 25 rolls and 27 lands with accelerating
        /// height.
        /// </summary>
        internal const byte StateLaunch = 22;

        internal const byte StateSlam = 23;

        internal const byte StateSpin = 24;

        internal const byte StateRoll = 25;

        internal const byte StateBlown = 26;

        internal const byte StateWhirl = 9;

        internal const byte StateKnockDown = 10;

        internal const byte StateGrab = 11;

        internal const byte StateThrow = 12;

        internal const byte StateDash = 13;

        internal const byte StateJump = 14;

        internal const byte StateGuard = 15;

        internal const byte StateStun = 16;

        internal const byte StatePetrify = 19;

        internal const byte StateSleep = 20;

        internal const byte StateFrozen = 17;

        internal const byte StateCharge = 21;

        internal const byte StateLand = 27;

        /// <summary>
        /// The actor this one holds or has grabbed; a bullet with objNpc set follows it every frame
        /// instead. ScriptStop, ScriptReset and InitSuffer release this actor and set the field
        /// back to null.
        /// </summary>
        internal Plays objNpc;

        internal Plays linkNpc;

        /// <summary>
        /// A table shared by every instance. InitData(int) reads its columns by row and its
        /// DataIndex by roleId, so the static InitData(string) must load it first.
        /// </summary>
        internal static FinalData finalData;

        /// <summary>
        /// -1 means there is no override. Any other value is copied into both attack.attackType and
        /// attackType by setAttackType at the start of each Updata.
        /// </summary>
        internal int forceAttackType = -1;

        internal int prevAttackType = -1;

        /// <summary>
        /// DecHp clamps hit points at 0 and AddHp clamps them at maxHp. Only enemy, role and
        /// partner types lose hp through DecHp.
        /// </summary>
        internal int hp;

        internal int mp;

        internal int bindId = -1;

        internal int powerRate;

        internal int passRate;

        internal int level;

        /// <summary>
        /// Drain step for lostHp. DecHp resets it to 1, and once lostHpDelay reaches 6, Updata adds
        /// 10 to it every frame, so the drain speeds up.
        /// </summary>
        internal int lostHpStep = 1;

        internal int attackType;

        internal int maxHp;

        internal int maxMp;

        internal int attackPower;

        internal int defendPower;

        internal int magicPower;

        internal int exp;

        /// <summary>
        /// Bullet lifetime in UpData2 ticks. A value of 0 removes the bullet on the next tick, and
        /// a negative value is never counted down. NpcFight, RoleFight and InitSuffer set it to 0
        /// on contact unless keepAlive is set.
        /// </summary>
        internal int lifeTime;

        internal Menu ownerMenu;

        internal System.Collections.ArrayList shadowList;

        /// <summary>
        /// Waypoints stored as int[2] {x, y} for MoveAuto. pathIndex points at the current one, and
        /// the list is cleared after the last is reached.
        /// </summary>
        internal System.Collections.ArrayList autoPath;

        /// <summary>
        /// Active ExcepState effects, created on first use by AddException. Flags on each effect
        /// can block AI, updates, attacks and movement. RunException counts their time down and
        /// removes them when it runs out.
        /// </summary>
        internal System.Collections.ArrayList exceptions;

        internal int aiRange = 20;

        internal int aiDelay = 5;

        internal string tag;

        /// <summary>
        /// Per-frame displacement. Bullets always move by it. With stepCount above zero, any actor
        /// moves by it until stepCount runs out, showing stepAction meanwhile.
        /// </summary>
        internal int stepX;

        internal int stepY;

        internal int stepCount;

        internal int stepAction;

        internal int homeX;

        internal int homeY;

        internal int hpRegen;

        internal int mpRegen;

        /// <summary>
        /// Resting height for standing and walking. height is negative upward, so a hovering
        /// fighter has a negative floatHeight. Many checks compare height with it to tell a resting
        /// actor from an airborne one.
        /// </summary>
        internal int floatHeight;

        internal int bodySize;

        internal int coolDown;

        /// <summary>
        /// Damage not yet drained away: DecHp adds to it, AddHp subtracts from it, and Updata
        /// drains it in growing steps.
        /// </summary>
        internal int lostHp;

        internal int lostHpDelay;

        /// <summary>
        /// Set to 1 by InitSuffer. Draw shows the small hp bar for enemies and partners only after
        /// that.
        /// </summary>
        internal int showHp;

        internal Rection hpRect;

        internal int aiState;

        internal int lastAttackId;

        internal int aiTimer;

        internal int aiSight = 40;

        internal int hitCount;

        internal int aiParamA = 8;

        internal int aiParamB = 10;

        internal int aiParamC = 10;

        internal int aiParamD = 6;

        /// <summary>
        /// The state entered when the hurt state ends through SetSufferState. Reset sets it to -1
        /// whenever state is 0.
        /// </summary>
        internal int sufferState;

        /// <summary>
        /// A value of -1 means the type is kept when an action ends; otherwise Reset switches type
        /// back to this value.
        /// </summary>
        internal int restoreType = -1;

        /// <summary>
        /// Current state code, matched by Updata's switch; see the State constants above.
        /// </summary>
        internal int state;

        internal int speed;

        internal int baseSpeed;

        /// <summary>
        /// Direction code 0..3. GetCurrentDir converts it and sets flip for the horizontal values;
        /// SetDir may reverse it under effect 9.
        /// </summary>
        internal int dir;

        internal bool isRemoved;

        internal bool isVisible = true;

        internal int restoreDir;

        internal int groupId = -1;

        /// <summary>
        /// A value of "-" or an empty string means the actor has no script. In that case the
        /// constructor loads nothing and does not start entry 0.
        /// </summary>
        internal string scriptName = string.Empty;

        internal bool isDead;

        internal bool isShadow;

        /// <summary>
        /// Freeze time copied from the incoming Attack. The hurt state waits until it reaches 0
        /// before counting hurtCounter. hitLock counts down only while both this and hitStop are 0.
        /// </summary>
        internal int hitPause = 1;

        /// <summary>
        /// When false, a bullet's lifeTime drops to 0 on contact. When true, a bullet struck by an
        /// attacker is turned around by InitSuffer instead.
        /// </summary>
        internal bool keepAlive;

        internal bool isUntouchable;

        internal bool canRecover;

        /// <summary>
        /// Frames spent in knockback, knockdown and whirl before the next state. InitSuffer copies
        /// it from the hit.
        /// </summary>
        internal int stateLength = 5;

        internal int shadowTime;

        internal string roleName;

        internal bool resistLift;

        internal bool superArmor;

        internal string picName;

        internal string pngPath;

        internal string actPath;

        internal int hitStop;

        /// <summary>
        /// Number of rising frames in UpdateFly and UpdateJumpUp before the fall begins.
        /// </summary>
        internal int liftLength = 2;

        internal int hurtTime;

        internal int hurtLength;

        internal int hurtCounter;

        /// <summary>
        /// Direction of knock movement, set in InitSuffer. It is passed to UpdateMove, where for
        /// non-role actors 2 adds to worldX and 3 subtracts.
        /// </summary>
        internal int hitDir;

        internal bool jumpKeepMove;

        /// <summary>
        /// Frames spent lying in state 6 before UpdateFall lets the actor stand or removes it.
        /// </summary>
        internal int fallLength = 5;

        /// <summary>
        /// Sideways push applied by UpdateMove and NpcFightMove. When friction is set, and in
        /// several hit states, it is halved each frame. pushY does the same vertically.
        /// </summary>
        internal int pushX;

        internal int pushY;

        internal int stateTime;

        internal bool friction;

        /// <summary>
        /// Half-width of the box around this actor that wakes it when Win.player enters it;
        /// activeRangeY is the half-height.
        /// </summary>
        internal int activeRangeX = 1000;

        internal int activeRangeY = 800;

        internal bool resistGrab;

        internal bool reserveFlag;

        internal int reserveA;

        internal int reserveB;

        internal int reserveC;

        /// <summary>
        /// Height at the moment of the last hit, recorded by InitSuffer. The slam state turns it
        /// into the bounce speed.
        /// </summary>
        internal int fallHeight;

        internal int jumpTargetX;

        internal int jumpTargetY;

        internal int liftSpeed;

        internal int liftTime;

        internal int bounceTime;

        /// <summary>
        /// Vertical offset drawn on top of worldY. Negative values are above the ground and 0 is on
        /// it.
        /// </summary>
        internal int height;

        internal int shakeX;

        internal int riseSpeed;

        internal int sinkSpeed;

        internal int fallTime;

        internal int fallAnimTime;

        /// <summary>
        /// Largest worldY distance at which IsFights allows a hit. The initializer copies
        /// defaultFightRange when the instance is created, so later changes to the static affect
        /// only new instances.
        /// </summary>
        internal int fightRange = defaultFightRange;

        internal int reserveD;

        internal int landSpeed;

        internal bool isJumping;

        /// <summary>
        /// While above 0, IsFights refuses every hit on this actor. UpData2 counts it down.
        /// </summary>
        internal int invincibleTime;

        /// <summary>
        /// Set by Win.player coming near or by being hit. Once it is true, Updata runs the touch
        /// trigger instead of the wake-up check.
        /// </summary>
        internal bool isActive;

        internal Image faceImage;

        internal bool imageLoaded;

        /// <summary>
        /// Scratch attack box shared by all instances. NpcFight and RoleFight clear it and refill
        /// it from GetActRect before each scan.
        /// </summary>
        internal static Rection actRect;

        /// <summary>
        /// Unscaled stats recorded by InitData. Enemy and boss scaling always start from these
        /// values, so scaling more than once does not compound.
        /// </summary>
        internal int baseHp;

        internal int baseMp;

        internal int baseAttack;

        internal int baseDefend;

        internal int baseMagic;

        /// <summary>
        /// With 0, Move(way, step) checks collision through Win.CheckNpcMove; any other value moves
        /// freely.
        /// </summary>
        public int ignoreCollision;

        public bool keepMove;

        /// <summary>
        /// Wind emitted by this actor. WindEffect acts only while windOn is set, and SetWind,
        /// ScriptStop, ScriptReset and ResetAttackParam turn it off.
        /// </summary>
        internal bool windOn;

        internal int windTargetType;

        internal int windX;

        internal int windY;

        internal int windPower;

        internal int windReverse;

        internal int windWidth;

        internal int windHeight;

        /// <summary>
        /// 0 acts on both axes, 1 on x only and 2 on y only.
        /// </summary>
        internal int windAxis;

        internal Attack attack;

        internal int attackBonus;

        internal string sayText;

        internal int sayTime;

        internal ColorFont sayFont;

        /// <summary>
        /// Copied from the hit. While above 0, IsFights refuses attacks with ignoreHitLock 0 and
        /// repeats of lastAttackId.
        /// </summary>
        internal int hitLock;

        internal Plays lockTarget;

        internal bool isActing;

        internal int shakeTime;

        /// <summary>
        /// Custom touch-trigger rectangle relative to worldX/worldY. When triggerW + triggerH is 0,
        /// Updata uses a square of side 2 × triggerRange centred on the actor instead.
        /// </summary>
        public short triggerX;

        public short triggerY;

        public short triggerW;

        public short triggerH;

        /// <summary>
        /// Frames until the touch trigger may fire again. It is set to triggerInterval on each
        /// firing.
        /// </summary>
        public int triggerDelay;

        public int triggerInterval;

        internal bool reserveFlagB;

        internal bool reserveFlagC;

        /// <summary>
        /// Set when this actor has been grabbed by an attack. NpcFight skips attacks from a grabbed
        /// actor.
        /// </summary>
        internal bool isGrabbed;

        /// <summary>
        /// True while this actor holds objNpc. IsFights refuses hits on a holder.
        /// </summary>
        internal bool isHolding;

        /// <summary>
        /// True while another actor carries this one. GetCurrentDir keeps the raw dir, JumpUpdata
        /// is skipped, and the actor cannot dodge in InitSuffer.
        /// </summary>
        internal bool isHeld;

        internal bool holdFollow;

        /// <summary>
        /// Action shown on the held actor, and its offsets from the holder; holdHeight is added to
        /// the holder's height.
        /// </summary>
        internal int holdAction;

        internal int holdOffsetX;

        internal int holdOffsetY;

        internal int holdHeight;

        /// <summary>
        /// Frame counter for JumpUpdata. The jump rises while jumpTime is below jumpUpTime and
        /// falls afterwards.
        /// </summary>
        internal int jumpTime;

        internal int jumpUpTime;

        internal int jumpSpeed;

        public bool keepFrame;

        public int effectMode;

        /// <summary>
        /// Icon animation shared by all instances for status effects. RunException draws each
        /// effect's iconAction from it.
        /// </summary>
        internal static Animation exceptionAni;

        public static bool isOpen = true;

        internal bool canBeHit = true;

        /// <summary>
        /// Initial fightRange for new instances.
        /// </summary>
        public static int defaultFightRange = 40;

        internal int shadowX;

        internal int shadowY;

        /// <summary>
        /// Half-side of the default square touch trigger, used when no trigger rectangle is set.
        /// </summary>
        public int triggerRange = 20;

        internal bool showShadow = true;

        internal bool speedEffect = true;

        internal bool reserveFlagD;

        internal int reserveE;

        internal int reserveF;

        internal int reserveG;

        /// <summary>
        /// Auto-path bookkeeping. MoveAuto compares lastX/lastY with the current position to count
        /// frames without progress in stuckCount.
        /// </summary>
        internal int pathIndex;

        internal int lastX;

        internal int lastY;

        internal int stuckCount;

        /// <summary>
        /// Lets MoveAuto keep following the path while an action other than stand or walk is
        /// playing.
        /// </summary>
        internal bool moveInAction;

        /// <summary>
        /// One of the Type constants, compared throughout. Reset can switch it back to restoreType.
        /// </summary>
        internal byte type;

        internal byte drawFlag;

        internal int animationValue, rageLock, skillState, targetPostionType, uiKind, uiId, alternateAction, upAction, hState, px, status, scriptState, imgState, bToolTip;

        /// <summary>
        /// Bare actor with roleId 9990 and no stats, script or images. All other fields keep their
        /// initializers.
        /// </summary>
        public Plays()
        {
            this.roleId = 9990;
        }

        /// <summary>
        /// Builds an actor from an animation name alone, without table stats. A non-empty script
        /// name loads the .ms file from Win.scriptPath and preloads its pictures before the .act
        /// animation is set up.
        /// </summary>
        public Plays(string aniName, string script)
        {
            if (script != null && script.Length > 0)
            {
                System.Text.StringBuilder path = new System.Text.StringBuilder();
                path.Append(Win.scriptPath + "/");
                path.Append(script);
                path.Append(".ms");
                this.scriptText = Win.LoadStaticScript(path.ToString());
                InitScriptPic();
            }
            this.InitAni("/" + aniName + ".act", 1);
        }

        /// <summary>
        /// Builds an actor from row id of finalData, so the static InitData(string) must have run
        /// first. Picture and animation paths are both derived from the picName column.
        /// </summary>
        public Plays(int id)
        {
            this.InitData(id);
            System.Text.StringBuilder png = new System.Text.StringBuilder();
            System.Text.StringBuilder act = new System.Text.StringBuilder();
            png.Append("/");
            png.Append(this.picName);
            png.Append(".png");
            act.Append("/");
            act.Append(this.picName);
            act.Append(".act");
            this.pngPath = png.ToString();
            this.actPath = act.ToString();
            this.bodySize = 30;
            // A monsterScale below 1 is treated as 1, so the percentages are never multiplied by
            // zero or a negative number.
            int scale = 0;
            if (this.type == TypeEnemy)
            {
                scale = Win.monsterScale;
                if (scale <= 0)
                {
                    scale = 1;
                }
                // Each scaled stat starts from the base value recorded by InitData. Building
                // several enemies from the same row therefore gives the same numbers.
                this.attackPower = Win.GetNumCent(Win.monsterAttackPercent * scale, this.baseAttack);
                this.defendPower = Win.GetNumCent(Win.monsterDefendPercent * scale, this.baseDefend);
                this.magicPower = Win.GetNumCent(Win.monsterMagicPercent * scale, this.baseMagic);
                this.maxHp = Win.GetNumCent(Win.monsterHpPercent * scale, this.baseHp);
                this.hp = this.maxHp;
                Win.monsterSpawnCount++;
                Win.agi = false;
                this.speed += Win.monsterSpeedBonus;
            }
            if (this.type == TypePartner)
            {
                // Partner favor is looked up at index roleId - 123. Each stat is taken from
                // Win.player through GetNumCent with 50 plus twice the favor, so favor 10 passes
                // 70 and favor 25 passes 100.
                int index = this.roleId - 123;
                int favor = Win.partnerFavor[index];
                int bonus = favor * 2;
                this.attackPower = Win.GetNumCent(Win.player.attackPower, 50 + bonus);
                this.defendPower = Win.GetNumCent(Win.player.defendPower, 50 + bonus);
                this.maxHp = Win.GetNumCent(Win.player.maxHp, 50 + bonus);
                this.hp = this.maxHp;
                this.speed = Win.player.speed;
                // The speed bonuses stack. Favor 60 passes the first two tests for +2, and favor
                // 120 passes all three for +4.
                if (favor > 10)
                {
                    this.speed++;
                }
                if (favor > 50)
                {
                    this.speed++;
                }
                if (favor > 100)
                {
                    this.speed += 2;
                }
            }
            // baseSpeed keeps the final speed so that stopping can restore it. maxMp and maxHp are
            // then set from the current mp and hp.
            this.baseSpeed = this.speed;
            this.maxMp = this.mp;
            this.maxHp = this.hp;
            // The script is loaded only for a real script name; "-" and an empty string mean none.
            if (!this.scriptName.Equals("-") && this.scriptName.Length > 0)
            {
                System.Text.StringBuilder script = new System.Text.StringBuilder();
                script.Append(Win.scriptPath + "/");
                script.Append(this.scriptName);
                script.Append(".ms");
                this.scriptText = Win.LoadStaticScript(script.ToString());
            }
            InitScriptPic();
            // Role and partner animations are initialized with mode 1 and every other type with
            // mode 0.
            if (this.type == TypeRole || this.type == TypePartner)
            {
                InitAni(pngPath, actPath, 1);
            }
            else
            {
                InitAni(pngPath, actPath, 0);
            }
            // Entry 0 of the script starts only when a script was loaded above.
            if (!this.scriptName.Equals("-") && this.scriptName.Length > 0)
            {
                StartScript(0);
            }
        }

        /// <summary>
        /// Loads the shared stats table from path. It must run before any Plays(int) is built and
        /// before GetScriptUsePicList handles code 3.
        /// </summary>
        public static void InitData(string path)
        {
            Plays.finalData = new FinalData(path);
        }

        /// <summary>
        /// Fills stats from row index: columns 0–8 in order. The names come from DataIndex, indexed
        /// by the id in column 0, not by the row.
        /// </summary>
        public void InitData(int index)
        {
            this.roleId = Plays.finalData.GetValue(index, 0);
            this.type = (byte)Plays.finalData.GetValue(index, 1);
            this.level = (byte)Plays.finalData.GetValue(index, 2);
            this.maxHp = Plays.finalData.GetValue(index, 3);
            this.hp = maxHp;
            this.maxMp = Plays.finalData.GetValue(index, 4);
            this.mp = maxMp;
            this.attackPower = Plays.finalData.GetValue(index, 5);
            this.defendPower = Plays.finalData.GetValue(index, 6);
            this.speed = Plays.finalData.GetValue(index, 7);
            this.magicPower = Plays.finalData.GetValue(index, 8);
            this.roleName = Plays.finalData.DataIndex[0][this.roleId];
            this.picName = Plays.finalData.DataIndex[1][this.roleId];
            this.scriptName = Plays.finalData.DataIndex[2][this.roleId];
            // The base copies let the enemy and boss scaling in the constructor and in SetType2
            // start from unscaled numbers.
            this.baseHp = this.maxHp;
            this.baseMp = this.maxMp;
            this.baseAttack = this.attackPower;
            this.baseDefend = this.defendPower;
            this.baseMagic = this.magicPower;
        }

        /// <summary>
        /// Snaps HP to just under the next multiple of bossHpStep. With bossHpStep 100 and hp 250: 250 - 50 + 99
        /// = 299. HP at or below bossHpStep is left unchanged.
        /// </summary>
        public void addCatHP()
        {
            if (this.hp > Win.bossHpStep)
            {
                int rest = this.hp % Win.bossHpStep;
                this.hp = this.hp - rest;
                this.hp = this.hp + Win.bossHpStep - 1;
                // maxHp follows the rounded value, so the actor starts at full hp.
                this.maxHp = this.hp;
            }
        }

        /// <summary>
        /// Preloads every picture the script references, but only when Win.gameMode is 5.
        /// </summary>
        public void InitScriptPic()
        {
            if (Win.gameMode != 5)
            {
                return;
            }
            string[] pics = this.GetScriptUsePicList();
            int i = 0;
            if (pics != null)
            {
                for (; i < pics.Length; i++)
                {
                    // roleId 0 preloads with mode 1; every other actor preloads with mode 0.
                    if (this.roleId == 0)
                    {
                        Win.InitPic(pics[i], 1);
                    }
                    else
                    {
                        Win.InitPic(pics[i], 0);
                    }
                }
            }
        }

        /// <summary>
        /// Scans this actor's loaded script text. Returns null when no script was loaded.
        /// </summary>
        public string[] GetScriptUsePicList()
        {
            return GetScriptUsePicList(this.scriptText);
        }

        /// <summary>
        /// Collects the distinct picture names referenced by script lines. As a side effect, it
        /// preloads the scripts those lines name through Win.InitStaticScript. Returns null only
        /// for null input.
        /// </summary>
        public string[] GetScriptUsePicList(string[] lines)
        {
            if (lines == null)
            {
                return null;
            }
            System.Collections.ArrayList pics = new System.Collections.ArrayList();
            int i;
            for (i = 0; i < lines.Length; i++)
            {
                string line = lines[i];
                // Each line must have at least three characters, because the first three are
                // parsed as the command code.
                string head = line.Substring(0, 3);
                int code = Win.ToInt(head);
                string pic = null;
                string script = null;
                switch (code)
                {
                    // Code 117 names a picture in parameter 1.
                    case 117:
                        {
                            pic = Win.GetStringParam(line, 1);
                            break;
                        }

                    // Code 57 names a picture in parameter 5 and, optionally, a script in
                    // parameter 6.
                    case 57:
                        {
                            pic = Win.GetStringParam(line, 5);
                            script = Win.GetStringParam(line, 6);
                            if (script != null && script.Length > 0)
                            {
                                Win.InitStaticScript(script);
                            }

                            break;
                        }

                    // Code 3 gives a table row index. Picture and script come from DataIndex
                    // columns 1 and 2, the same lookup InitData uses, and "-" marks no script.
                    case 3:
                        {
                            int npcIndex = Win.GetIntParam(line, 1, this);
                            pic = Plays.finalData.DataIndex[1][npcIndex];
                            script = Plays.finalData.DataIndex[2][npcIndex];
                            if (script != null && script.Length > 0 && !script.Equals("-"))
                            {
                                Win.InitStaticScript(script);
                            }

                            break;
                        }
                }

                // A linear scan keeps the list free of duplicates while keeping the first-seen
                // order.
                if (pic != null)
                {
                    bool isNew = true;
                    int j = 0;
                    for (; j < pics.Count; j++)
                    {
                        string existing = (string)pics[j];
                        if (existing.Equals(pic))
                        {
                            isNew = false;
                            break;
                        }
                    }

                    if (isNew)
                    {
                        pics.Add(pic);
                    }
                }
            }

            string[] result = new string[pics.Count];
            for (i = 0; i < pics.Count; i++)
            {
                result[i] = (string)pics[i];
            }

            return result;
        }

        /// <summary>
        /// Shifts only vertically and without a collision check. Way 1 adds step to worldY and
        /// curPosY, way 0 subtracts it, and any other way does nothing.
        /// </summary>
        public void ObliqueMove(int way, int step)
        {
            switch (way)
            {
                case 1:
                    {
                        this.worldY = this.worldY + step;
                        this.curPosY = this.curPosY + step;
                        break;
                    }

                case 0:
                    {
                        this.worldY = this.worldY - step;
                        this.curPosY = this.curPosY - step;
                        break;
                    }
            }
        }

        /// <summary>
        /// Asks Win.CheckNpcMove about the current dir after converting it with the static
        /// GetCurrentDir, the same conversion Move uses.
        /// </summary>
        public bool IsCollMove()
        {
            return Win.CheckNpcMove(this, GetCurrentDir(this.dir));
        }

        /// <summary>
        /// Moves in world axes: 0 decreases y, 1 increases y, 2 decreases x and 3 increases x. With
        /// check set, Win.CheckNpcMove is asked using the swapped code from GetCurrentDir, and a
        /// refusal cancels the whole step.
        /// </summary>
        public void Move(int way, int step, bool check)
        {
            if (check)
            {
                if (!Win.CheckNpcMove(this, GetCurrentDir(way), step))
                {
                    return;
                }
            }

            switch (way)
            {
                case 1:
                    {
                        this.worldY = this.worldY + step;
                        this.curPosY = this.curPosY + step;
                        break;
                    }

                case 0:
                    {
                        this.worldY = this.worldY - step;
                        this.curPosY = this.curPosY - step;
                        break;
                    }

                case 3:
                    {
                        this.worldX = this.worldX + step;
                        this.curPosX = this.curPosX + step;
                        break;
                    }

                case 2:
                    {
                        this.worldX = this.worldX - step;
                        this.curPosX = this.curPosX - step;
                        break;
                    }
            }
        }

        /// <summary>
        /// Collision checking depends on ignoreCollision, so script-placed actors can pass through
        /// obstacles.
        /// </summary>
        public void Move(int way, int step)
        {
            if (this.ignoreCollision == 0)
            {
                Move(way, step, true);
            }
            else
            {
                Move(way, step, false);
            }
        }

        /// <summary>
        /// Moves by the effect-adjusted GetSpeed.
        /// </summary>
        public void Move(int way)
        {
            Move(way, GetSpeed());
        }

        /// <summary>
        /// Moves within the whole screen using ScreenMove's codes, at the effect-adjusted speed.
        /// </summary>
        public void RoleMove(int way)
        {
            ScreenMove(way, GetSpeed(), 0, 0, MCanvas.screenWidth, MCanvas.screenHeight);
        }

        /// <summary>
        /// Subtracts the slow-down from effect 14 or 17, adds the boost from effect 13, and never
        /// returns less than 1. Example: speed 6 with speedDown 2 and effect 13 gives 6 - 2 + 2 =
        /// 6.
        /// </summary>
        public int GetSpeed()
        {
            int result = this.speed - GetDrawSpeedUP() + GetMoveSpeedUp();
            if (result <= 0)
            {
                result = 1;
            }
            return result;
        }

        /// <summary>
        /// Uses the swapped codes: 0 increases y, 1 decreases y, 2 increases x and 3 decreases x.
        /// Each move happens only while curPos stays inside the given bounds, with a 10-pixel
        /// margin on the right and 15 on the left. Example: with width 480 and step 5, moving +x is
        /// allowed while curPosX &lt; 465.
        /// </summary>
        public void ScreenMove(int way, int step, int left, int top, int width, int height)
        {
            switch (way)
            {
                case 0:
                    {
                        if (this.curPosY < height - step)
                        {
                            this.curPosY = this.curPosY + step;
                            this.worldY = this.worldY + step;
                        }

                        break;
                    }

                case 1:
                    {
                        if (this.curPosY > top)
                        {
                            this.curPosY = this.curPosY - step;
                            this.worldY = this.worldY - step;
                        }

                        break;
                    }

                case 2:
                    {
                        if (this.curPosX < width - step - 10)
                        {
                            this.curPosX = this.curPosX + step;
                            this.worldX = this.worldX + step;
                        }

                        break;
                    }

                case 3:
                    {
                        if (this.curPosX > left + 15)
                        {
                            this.curPosX = this.curPosX - step;
                            this.worldX = this.worldX - step;
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Reports whether a step keeps the world position strictly inside 0..Win.mapWidth and
        /// 0..Win.mapHeight. Way 0 tests worldY - step &gt; 0, 1 tests worldY + step &lt;
        /// mapHeight, 2 tests +x and 3 tests -x; any other way returns false.
        /// </summary>
        public bool CheckMapBorder(int way, int step, int left, int top, int width, int height)
        {
            bool inside = false;
            switch (way)
            {
                case 0:
                    {
                        if (this.worldY - step > 0)
                        {
                            inside = true;
                        }

                        break;
                    }

                case 1:
                    {
                        if (this.worldY + step < Win.mapHeight)
                        {
                            inside = true;
                        }

                        break;
                    }

                case 2:
                    {
                        if (this.worldX + step < Win.mapWidth)
                        {
                            inside = true;
                        }

                        break;
                    }

                case 3:
                    {
                        if (this.worldX - step > 0)
                        {
                            inside = true;
                        }

                        break;
                    }
            }

            return inside;
        }

        /// <summary>
        /// Converts to screen position by adding the camera offset, unless drawLayer is 2, in which case
        /// the coordinates are already screen-space.
        /// </summary>
        public int GetMapX()
        {
            if (this.drawLayer == 2)
            {
                return this.worldX;
            }
            return this.worldX + Win.cameraX;
        }

        /// <summary>
        /// Same rule as GetMapX for the vertical axis.
        /// </summary>
        public int GetMapY()
        {
            if (this.drawLayer == 2)
            {
                return this.worldY;
            }
            return this.worldY + Win.cameraY;
        }

        /// <summary>
        /// Swaps 0↔1 and 2↔3, converting between Move's codes and the codes used by CheckNpcMove,
        /// ScreenMove, NpcFightMove and MoveMapAndRole. Any other value passes through unchanged.
        /// </summary>
        public static int GetCurrentDir(int way)
        {
            switch (way)
            {
                case 2:
                    {
                        return 3;
                    }

                case 3:
                    {
                        return 2;
                    }

                case 1:
                    {
                        return 0;
                    }

                case 0:
                    {
                        return 1;
                    }

                default:
                    {
                        return way;
                    }
            }
        }

        /// <summary>
        /// Like the static version, but for horizontal directions it also sets the facing flag flip.
        /// Bullets, objects and held fighters keep their raw direction.
        /// </summary>
        public int GetCurrentDir()
        {
            if (this.type == TypeBullet || this.type == TypeObject || this.isHeld == true)
            {
                return this.dir;
            }
            switch (this.dir)
            {
                case 2:
                    {
                        // dir 2 faces +x (flip 0) and dir 3 faces -x (flip 1), matching setdirlr
                        // and MovePath, which choose dir 2 when moving toward larger x.
                        this.flip = 0;
                        return 3;
                    }

                case 3:
                    {
                        this.flip = 1;
                        return 2;
                    }

                // Vertical dirs leave flip as it was.
                case 1:
                    {
                        return 0;
                    }

                case 0:
                    {
                        return 1;
                    }
            }

            return this.dir;
        }

        /// <summary>
        /// Tests whether any frame of action frame + flip has an attack box overlapping target's
        /// body. Mode 0 returns at the first overlap; any other mode scans every frame but gives
        /// the same answer.
        /// </summary>
        public bool GetAttackCheck(int frame, Plays target, int mode)
        {
            if (this.actions == null)
            {
                return false;
            }
            // Called first so that flip matches dir before it shifts the action index. An index
            // out of range falls back to action 0.
            this.GetCurrentDir();
            frame += flip;
            if (frame < 0 || frame >= this.actions.Length)
            {
                frame = 0;
            }
            // Targets more than 10 apart in worldY are out of reach here, a much narrower gate
            // than the fightRange used by IsFights.
            if (System.Math.Abs(this.worldY - target.worldY) > 10)
            {
                return false;
            }
            bool hit = false;
            for (int count = this.actions[frame].frames.Length, i = 0; i < count; i++)
            {
                int part = this.actions[frame].frames[i];
                // A rect whose four fields sum to 0 is treated as having no attack box.
                int size = frames[part].attackRect.x + frames[part].attackRect.y + frames[part].attackRect.w + frames[part].attackRect.h;
                if (size != 0)
                {
                    int attackX = frames[part].attackRect.x + this.worldX + Win.cameraX;
                    int attackY = frames[part].attackRect.y + this.worldY + Win.cameraY;
                    int attackW = frames[part].attackRect.w;
                    int attackH = frames[part].attackRect.h;
                    Rection body = target.GetBodyRect();
                    if (body != null)
                    {
                        int bodyX = body.x + target.worldX + Win.cameraX;
                        // The target's height is added to its body y, so the body of an airborne
                        // target moves with its sprite.
                        int bodyY = body.y + target.worldY + Win.cameraY + target.height;
                        int bodyW = body.w;
                        int bodyH = body.h;
                        if (Win.Collision(bodyX, bodyY, bodyW, bodyH, attackX, attackY, attackW, attackH) == true)
                        {
                            if (mode == 0)
                            {
                                return true;
                            }
                            hit = true;
                        }
                    }
                }
            }

            return hit;
        }

        /// <summary>
        /// subType 1 makes this actor a boss. Stats are rescaled from the base values with the boss
        /// percentages and a monsterScale of at least 1, hp is rounded up by addCatHP, and two
        /// named sounds stop while a third plays. Any other value only stores subType.
        /// </summary>
        public void SetType2(int type2)
        {
            this.subType = type2;
            if (this.subType == 1)
            {
                int scale = Win.monsterScale;
                if (scale <= 0)
                {
                    scale = 1;
                }
                this.attackPower = Win.GetNumCent(Win.bossAttackPercent * scale, this.baseAttack);
                this.defendPower = Win.GetNumCent(Win.bossDefendPercent * scale, this.baseDefend);
                this.magicPower = Win.GetNumCent(Win.bossMagicPercent * scale, this.baseMagic);
                this.maxHp = Win.GetNumCent(Win.bossHpPercent * scale, this.baseHp);
                this.hp = this.maxHp;
                addCatHP();
                Sound.StopSound("背景2");
                Sound.StopSound("背景1");
                Sound.PlaySound("背景3");
            }
        }

        /// <summary>
        /// Starts a scripted action with no move or frame lock, attack level 0, default stops and
        /// damage, and no hit effect name.
        /// </summary>
        public void SetAction(int action, int loopFrame, int attackId)
        {
            SetAction(action, loopFrame, attackId, false, false, 0, 0, 0, 0, string.Empty);
        }

        /// <summary>
        /// targetType -1 switches the wind off. Otherwise the wind acts on actors whose type equals
        /// targetType inside windX ± width and windY ± height. A width of 0 or less becomes 100 and
        /// a height of 0 copies the width, so SetWind(1, 300, 200, 4, 0, 0, 0, 0) covers a 200 ×
        /// 200 square.
        /// </summary>
        public void SetWind(int targetType, int x, int y, int power, int reverse, int width, int axis, int height)
        {
            if (targetType == -1)
            {
                this.windOn = false;
            }
            else
            {
                this.windTargetType = targetType;
                this.windX = x;
                this.windY = y;
                this.windPower = power;
                this.windReverse = reverse;
                this.windOn = true;
                this.windWidth = width;
                if (windWidth <= 0)
                {
                    windWidth = 100;
                }
                if (height == 0)
                {
                    this.windHeight = this.windWidth;
                }
                else
                {
                    this.windHeight = height;
                }
                this.windAxis = axis;
            }
        }

        /// <summary>
        /// Plays an action under script control. isActing is set, so Updata's acting branch runs
        /// hit checks with the new Attack until the script or an interruption clears it.
        /// </summary>
        public void SetAction(int action, int loopFrame, int attackId, bool moveFlag, bool frameFlag, int attackLevel, int selfStop, int targetStop, int damagePercent, string effect)
        {
            SetAction(action);
            this.isActing = true;
            // A negative loopFrame loops on the last frame, so the action holds its final pose.
            if (loopFrame < 0)
            {
                this.loopFrame = this.totalFrame - 1;
            }
            else
            {
                this.loopFrame = loopFrame;
            }
            this.attack = new Attack(attackId, this, attackLevel);
            this.attack.hitName = effect;
            // ignoreHitLock 1 lets this attack land on targets that are still hit-locked by a
            // different attack id.
            this.attack.ignoreHitLock = 1;
            // A selfStop above 0 sets the attacker's own stop and a target pause two frames
            // longer; -1 removes the stop. Example: selfStop 3 with targetStop 0 gives hitStop 3
            // and hitPause 5.
            if (selfStop > 0)
            {
                this.attack.hitStop = selfStop;
                this.attack.hitPause = selfStop + 2;
            }
            else
            {
                if (selfStop == -1)
                {
                    this.attack.hitStop = 0;
                }
            }
            // A targetStop above 0 overrides the pause set just above, and -1 removes it.
            if (targetStop > 0)
            {
                this.attack.hitPause = targetStop;
            }
            else
            {
                if (targetStop == -1)
                {
                    this.attack.hitPause = 0;
                }
            }
            // A damagePercent above 0 scales power through Win.GetNumCent, below 0 makes the
            // attack harmless, and 0 keeps the Attack's own power.
            if (damagePercent > 0)
            {
                this.attack.power = Win.GetNumCent(this.attack.power, damagePercent);
            }
            if (damagePercent < 0)
            {
                this.attack.power = 0;
            }
            // Restarts the action from frame 0. keepFrame and keepMove record the frame and move
            // flags for the script.
            this.curFrame = 0;
            this.keepFrame = frameFlag;
            this.keepMove = moveFlag;
        }

        /// <summary>
        /// Moves from hurt into the state that InitSuffer stored, restarting the animation.
        /// Entering the fly state (4) from the ground lifts height to -10, so the actor starts off
        /// the ground.
        /// </summary>
        public void SetSufferState()
        {
            this.curFrame = 0;
            this.state = this.sufferState;
            switch (this.state)
            {
                case 4:
                    {
                        if (this.height == 0)
                        {
                            this.height = -10;
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Example: attackPower 200 with excep.attack 30 gives 60 plus attackBonus. With neither
        /// effect present the result is 0, and attackBonus is not added.
        /// </summary>
        public int GetAttackUP()
        {
            ExcepState excep = IsExceptions(15);
            if (excep == null)
            {
                excep = IsExceptions(19);
            }
            if (excep != null)
            {
                return this.attackPower * excep.attack / 100 + this.attackBonus;
            }
            return 0;
        }

        /// <summary>
        /// Only effect 16 raises defence. For example, defendPower 80 with excep.defense 25 adds
        /// 20.
        /// </summary>
        public int GetDefendUP()
        {
            ExcepState excep = IsExceptions(16);
            if (excep != null)
            {
                return this.defendPower * excep.defense / 100;
            }
            return 0;
        }

        /// <summary>
        /// Effect 9 reverses every requested direction, swapping 0↔1 and 2↔3, before it is stored.
        /// </summary>
        public void SetDir(int newDir)
        {
            if (IsDir())
            {
                switch (newDir)
                {
                    case 0:
                        {
                            newDir = 1;
                            break;
                        }

                    case 1:
                        {
                            newDir = 0;
                            break;
                        }

                    case 2:
                        {
                            newDir = 3;
                            break;
                        }

                    case 3:
                        {
                            newDir = 2;
                            break;
                        }
                }
            }

            this.dir = newDir;
        }

        public void Say(string text)
        {
            Say(text, 20);
        }

        /// <summary>
        /// A time of 0 is replaced by 20. The text width is measured once here, so the balloon
        /// drawn by Say(g) can be sized and centred.
        /// </summary>
        public void Say(string text, int time)
        {
            if (time == 0)
            {
                time = 20;
            }
            this.sayText = text;
            this.sayTime = time;
            int width = Win.StringWidth(text);
            this.sayFont = new ColorFont(text, width);
        }

        /// <summary>
        /// Draws the speech balloon above the head and counts sayTime down once per call. A
        /// negative sayTime is never counted down, so that balloon stays until it is replaced.
        /// Nothing is drawn while any menu is open.
        /// </summary>
        public void Say(GraphicsJava g)
        {
            if (this.sayTime != 0 && this.sayFont != null)
            {
                if (Menu.menus.Count > 0)
                {
                    return;
                }
                // The box is centred on the actor and raised above the body by yBody, the font
                // height and 30, following height.
                int boxX = this.worldX + Win.cameraX - this.sayFont.width / 2;
                int boxY = this.worldY + Win.cameraY - this.sayFont.height - this.yBody + this.height - 30;
                int boxW = this.sayFont.width + 10;
                int boxH = this.sayFont.height;
                // Clamps the box to the left, top and right edges of the screen.
                if (boxX < 0)
                {
                    boxX = 0;
                }
                if (boxY < 0)
                {
                    boxY = 0;
                }
                if (boxX + boxW > MCanvas.screenWidth)
                {
                    boxX = MCanvas.screenWidth - boxW;
                }
                Win.DrawRect(g, boxX, boxY, boxW, boxH);
                int tailX = boxX + boxW / 2;
                if (this.worldX < tailX)
                {
                    tailX = this.worldX;
                }
                if (this.worldX > tailX)
                {
                    tailX = this.worldX + Win.cameraX;
                }
                // The tail sits on the facing side: flip 1 uses style 2 and moves 30 left,
                // otherwise it moves 20 right.
                int tailStyle = 0;
                if (this.flip == 1)
                {
                    tailStyle = 2;
                    tailX = tailX - 30;
                }
                else
                {
                    tailX = tailX + 20;
                }
                Win.DrawGameRectEx(g, tailX, boxY, boxW, boxH - 15, tailStyle);
                this.sayFont.Draw(g, boxX + 5, boxY);
                if (this.sayTime > 0)
                {
                    this.sayTime--;
                }
            }
        }

        public int GetDir()
        {
            return this.dir;
        }

        /// <summary>
        /// Attack from the hostile side. Checks this actor's current attack box against role and
        /// partner actors and calls InitSuffer on each one it overlaps. Returns early when
        /// Win.player is missing, out of hp or dead, and always returns false.
        /// </summary>
        public bool NpcFight()
        {
            if (Win.player == null || Win.player.hp <= 0 || Win.player.isDead)
            {
                return false;
            }
            // actRect is a shared static. It is cleared first so that a missing box from
            // GetActRect skips the scan instead of reusing another actor's box.
            Plays.actRect = null;
            Rection rect = GetActRect();
            if (rect != null)
            {
                Plays.actRect = rect;
            }
            if (Plays.actRect != null)
            {
                int i = 0;
                for (; i < Win.animations.Count; i++)
                {
                    Animation ani = (Animation)Win.animations[i];
                    // Entries with a playType other than 0 are skipped as non-actors.
                    if (ani == null || ani.playType == 0)
                    {
                        Plays npc = (Plays)ani;
                        if (npc == null)
                        {
                            continue;
                        }
                        Plays victim = null;
                        switch (npc.type)
                        {
                            case TypeRole:
                            case TypePartner:
                                {
                                    victim = npc;
                                    break;
                                }

                            default:
                                {
                                    continue;
                                }
                        }

                        if (victim == null)
                        {
                            continue;
                        }
                        Rection body = victim.GetBodyRect();
                        // IsFights checks range, invincibility, hit lock and visibility. An
                        // attacker that is itself grabbed hits nobody.
                        if (IsFights(victim) == false || this.isGrabbed)
                        {
                            continue;
                        }
                        if (body != null)
                        {
                            // Both boxes are converted to screen space with the camera offset and
                            // lifted by each side's height, so airborne attacks meet airborne
                            // bodies.
                            int attackX = Plays.actRect.x + this.worldX + Win.cameraX;
                            int attackY = Plays.actRect.y + this.worldY + Win.cameraY + this.height;
                            int attackW = Plays.actRect.w;
                            int attackH = Plays.actRect.h;
                            int bodyX = body.x + victim.worldX + Win.cameraX;
                            int bodyY = body.y + victim.worldY + Win.cameraY + victim.height;
                            int bodyW = body.w;
                            int bodyH = body.h;
                            Point point = Win.CollisionPoint(bodyX, bodyY, bodyW, bodyH, attackX, attackY, attackW, attackH);
                            if (point != null)
                            {
                                // A non-keepAlive attacker ends its life on contact, so UpData2
                                // removes it on the next tick. It still hits every victim it
                                // overlaps in this scan.
                                if (this.keepAlive == false)
                                {
                                    this.lifeTime = 0;
                                }
                                victim.InitSuffer(this.attack, point, this);
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Decides whether target can be hit by this actor right now. Every gate must pass, and
        /// only role, enemy, object, partner and bullet types qualify. Example: with fightRange 40,
        /// targets 40 or more apart in worldY are skipped.
        /// </summary>
        public bool IsFights(Plays target)
        {
            if (System.Math.Abs(target.worldY - this.worldY) >= fightRange)
            {
                return false;
            }
            // Dead enemies are skipped, but dead role or partner actors can still be hit.
            if (target.isDead && target.type == TypeEnemy)
            {
                return false;
            }
            if (target.invincibleTime > 0)
            {
                return false;
            }
            // While hit-locked, a target ignores attacks whose ignoreHitLock is 0 and repeat hits from the
            // same attack id, so one swing lands only once.
            if (target.hitLock > 0 && attack != null)
            {
                if (attack.ignoreHitLock == 0)
                {
                    return false;
                }
                if (target.lastAttackId == attack.id)
                {
                    return false;
                }
            }
            if (target.IsException(12))
            {
                return false;
            }
            if (!target.IsShow())
            {
                return false;
            }
            if (!target.canBeHit)
            {
                return false;
            }
            // Win.isFrozen blocks every hit globally.
            if (Win.isFrozen)
            {
                return false;
            }
            // An actor that is holding someone cannot be hit.
            if (target.isHolding)
            {
                return false;
            }
            if (target.isUntouchable)
            {
                return false;
            }
            switch (target.type)
            {
                case TypeRole:
                case TypeEnemy:
                case TypeObject:
                case TypePartner:
                case TypeBullet:
                    {
                        return true;
                    }

                default:
                    {
                        return false;
                    }
            }
        }

        /// <summary>
        /// Attack by the player side against everything except index 0 of animations, entries with the same
        /// id, and partners. It returns whether anything was hit; any hit grants power via
        /// PowerGet.
        /// </summary>
        public bool RoleFight()
        {
            bool hit = false;
            Plays.actRect = null;
            Rection rect = GetActRect();
            if (rect != null)
            {
                Plays.actRect = rect;
            }
            if (Plays.actRect != null)
            {
                int i = 0;
                for (; i < Win.animations.Count; i++)
                {
                    Animation ani = (Animation)Win.animations[i];
                    // Index 0 of Win.animations is always skipped. Any actor with the attacker's
                    // own roleId is skipped too, so copies of one role never hit each other.
                    if (i == 0)
                    {
                        continue;
                    }
                    if (ani.playType != 0 || ani.roleId == this.roleId)
                    {
                        continue;
                    }
                    Plays npc = (Plays)ani;
                    if (!IsFights(npc))
                    {
                        continue;
                    }
                    // Partners pass IsFights but are excluded here after that check.
                    if (npc.type == TypePartner)
                    {
                        continue;
                    }
                    Rection body = npc.GetBodyRect();
                    if (body != null)
                    {
                        int attackX = Plays.actRect.x + this.worldX + Win.cameraX;
                        int attackY = Plays.actRect.y + this.worldY + Win.cameraY + this.height;
                        int attackW = Plays.actRect.w;
                        int attackH = Plays.actRect.h;
                        int bodyX = body.x + npc.worldX + Win.cameraX;
                        int bodyY = body.y + npc.worldY + Win.cameraY + npc.height;
                        int bodyW = body.w;
                        int bodyH = body.h;
                        // The contact point from Win.CollisionPoint becomes the spot where
                        // InitSuffer places hit marks and damage numbers.
                        Point point = Win.CollisionPoint(attackX, attackY, attackW, attackH, bodyX, bodyY, bodyW, bodyH);
                        if (point != null)
                        {
                            if (this.keepAlive == false)
                            {
                                this.lifeTime = 0;
                                // Win.aip is incremented only when a non-keepAlive attacker hits a
                                // bullet-type actor.
                                if (npc.type == TypeBullet)
                                {
                                    Win.aip++;
                                }
                            }
                            // Win.npc records the last ordinary enemy that was hit, and Win.boss
                            // the last subType 1 actor.
                            if (npc.type == TypeEnemy && npc.subType != 1)
                            {
                                Win.npc = npc;
                            }
                            if (npc.subType == 1)
                            {
                                Win.boss = npc;
                            }
                            hit = true;
                            npc.InitSuffer(this.attack, point, this);
                            // Equipment effects roll once per victim by comparing
                            // Arm.equipEffectRate against Win.GetRandom(0, 100).
                            if (Arm.equipEffectRate > 0 && Win.GetRandom(0, 100) < Arm.equipEffectRate)
                            {
                                npc.AddException(Arm.equipEffectState);
                            }
                            // A grabbing attack stops at its first victim and returns before the
                            // PowerGet call below.
                            if (attack != null && attack.grab == true)
                            {
                                return hit;
                            }
                        }
                    }
                }
            }
            if (hit == true)
            {
                Win.PowerGet(1);
            }
            return hit;
        }

        /// <summary>
        /// Dodge roll against passRate. When it succeeds, InitSuffer lets an actor that is not held
        /// shrug off the whole hit.
        /// </summary>
        public bool IsPass()
        {
            if (Win.GetRandom(0, 100) < this.passRate)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Critical roll: powerRate plus a flat 5 is compared against Win.GetRandom(0, 100).
        /// InitSuffer adds critical damage when it succeeds.
        /// </summary>
        public bool IisPowerAttack()
        {
            if (Win.GetRandom(0, 100) < this.powerRate + 5)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Particle burst at the actor's position: one particle of kind 4 for enemies, then count
        /// particles of kind 5. UpdateFall calls it with 5 when removing a dead actor.
        /// </summary>
        public void Soul(int count)
        {
            if (this.type == TypeEnemy)
            {
                Praticle.AddParaticles(4, this.worldX, this.worldY, 0);
            }
            int i = 0;
            for (; i < count; i++)
            {
                Praticle.AddParaticles(5, this.worldX, this.worldY, 0);
            }
        }

        /// <summary>
        /// Reapplies the forced attack type each frame, so an Attack created later by SetAction is
        /// overridden too.
        /// </summary>
        public void setAttackType()
        {
            if (this.forceAttackType != -1 && this.attack != null)
            {
                this.attack.attackType = this.forceAttackType;
                this.attackType = this.forceAttackType;
            }
        }

        /// <summary>
        /// Per-frame update. The attack override comes first, then the state machine or scripted
        /// action, jumping, Update, script triggers, auto-path motion, hp drain and regen, wind,
        /// height drift, shake, death of roleId 0, step motion and finally attachment to objNpc.
        /// </summary>
        public void Updata()
        {
            setAttackType();
            // A paused or frozen actor skips the rest of this method. UpData2 is not called from
            // here, so its timers run separately.
            if (IsUpdata() == false)
            {
                return;
            }
            // The free branch runs when no scripted action is in progress, and also for dead
            // enemies and partners, so their fall and removal continue even if an action was left
            // active.
            if (!this.isActing || (this.isDead && (this.type == TypeEnemy || this.type == TypePartner)))
            {
                this.GetCurrentDir();
                if (this.type == TypeRole)
                {
                    // For role actors, input from Win.IsKeyWay, pending steps or an auto path
                    // switches stand to walk. States 2 and above, such as hurt, flying or lying,
                    // are left alone.
                    if (Win.IsKeyWay() || this.stepCount > 0 || (this.autoPath != null && this.autoPath.Count > 0))
                    {
                        if (this.state < 2)
                        {
                            this.state = 1;
                        }
                    }
                    else
                    {
                        // Stopping restores speed to baseSpeed. roleId 1 and 2 stay in walk when
                        // the input stops.
                        if (this.state == 1 && this.roleId != 1 && this.roleId != 2)
                        {
                            Win.adb = false;
                            this.speed = this.baseSpeed;
                            this.state = 0;
                        }
                    }
                }
                if (this.state == 0 || this.state == 1)
                {
                    // Fighters with a float height rise 12 per frame until they reach it. Grounded
                    // fighter types sink 12 per frame back to 0. Height is negative upward.
                    if (this.floatHeight != 0)
                    {
                        if (this.height > this.floatHeight)
                        {
                            this.height = this.height - 12;
                            if (this.height < this.floatHeight)
                            {
                                // Example: floatHeight -30 with height 0 goes -12, -24, then -36
                                // is clamped to -30.
                                this.height = this.floatHeight;
                            }
                        }
                    }
                    else
                    {
                        switch (this.type)
                        {
                            case TypeRole:
                            case TypeEnemy:
                            case TypePartner:
                                {
                                    // Role, enemy and partner actors with no float height sink 12
                                    // per frame, for example -30, -18, -6, then 0. Other types
                                    // keep their height.
                                    if (this.height != this.floatHeight)
                                    {
                                        this.height = this.height + 12;
                                        if (this.height > 0)
                                        {
                                            this.height = 0;
                                        }
                                    }

                                    break;
                                }
                        }
                    }
                }
                switch (this.type)
                {
                    case TypeRole:
                    case TypeEnemy:
                    case TypePartner:
                        {
                            switch (this.state)
                            {
                                case 0:
                                    {
                                        SetAction(0);
                                        // roleId 0 moves through UpdateMove, which also scrolls
                                        // the map. Other actors are pushed with NpcFightMove
                                        // toward the facing side (2 + flip). With friction the
                                        // push halves each frame: 8, 4, 2, 1, 0.
                                        if (this.roleId == 0)
                                        {
                                            UpdateMove(this.flip);
                                            if (this.friction == true)
                                            {
                                                if (this.pushX != 0)
                                                {
                                                    this.pushX = this.pushX / 2;
                                                }
                                                if (this.pushY != 0)
                                                {
                                                    this.pushY = this.pushY / 2;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            NpcFightMove(2 + this.flip, this.pushX);
                                            if (this.friction == true)
                                            {
                                                if (this.pushX != 0)
                                                {
                                                    this.pushX = this.pushX / 2;
                                                }
                                                if (this.pushY != 0)
                                                {
                                                    this.pushY = this.pushY / 2;
                                                }
                                            }
                                        }

                                        break;
                                    }

                                case 1:
                                    {
                                        SetAction(1);
                                        // preX/preY keep the position from before this frame's
                                        // movement.
                                        this.preX = this.worldX;
                                        this.preY = this.worldY;
                                        if (this.roleId == 0)
                                        {
                                            UpdateMove(this.flip);
                                            if (this.friction == true)
                                            {
                                                if (this.pushX != 0)
                                                {
                                                    this.pushX = this.pushX / 2;
                                                }
                                                if (this.pushY != 0)
                                                {
                                                    this.pushY = this.pushY / 2;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            NpcFightMove(2 + this.flip, this.pushX);
                                            if (this.friction == true)
                                            {
                                                if (this.pushX != 0)
                                                {
                                                    this.pushX = this.pushX / 2;
                                                }
                                                if (this.pushY != 0)
                                                {
                                                    this.pushY = this.pushY / 2;
                                                }
                                            }
                                        }

                                        break;
                                    }

                                case 2:
                                    {
                                        // hurtTime counts frames in the hurt state. From the
                                        // second frame on, a grounded actor shows action 2. shakeX
                                        // alternates ±2 with the parity of the frame count.
                                        this.hurtTime++;
                                        if (this.hurtTime > 1 && this.height == 0)
                                        {
                                            SetAction(2);
                                        }
                                        if (Win.frameCount % 2 == 0)
                                        {
                                            this.shakeX = 2;
                                        }
                                        else
                                        {
                                            this.shakeX = -2;
                                        }
                                        // Once hitPause is 0, hurtCounter counts frames. The check
                                        // comes before the increment, so with hurtLength 2 the
                                        // suffer state begins on the third frame after the pause.
                                        // An airborne actor leaves at once, and an actor without
                                        // invincibility gets 2 frames of it.
                                        if (this.hitPause <= 0)
                                        {
                                            if (this.hurtCounter >= this.hurtLength || this.height != 0)
                                            {
                                                this.shakeX = 0;
                                                if (this.invincibleTime == 0)
                                                {
                                                    this.invincibleTime = 2;
                                                }
                                                SetSufferState();
                                                this.loopFrame = 0;
                                            }
                                            this.hurtCounter++;
                                        }

                                        break;
                                    }

                                case 3:
                                    {
                                        // Pushed along hitDir, with the push halved while it is
                                        // positive (8, 4, 2, 1, 0). After stateLength frames, an
                                        // actor off its float height lands through state 27;
                                        // otherwise it stands.
                                        SetAction(2);
                                        UpdateMove(this.hitDir);
                                        if (this.pushX > 0)
                                        {
                                            this.pushX = this.pushX / 2;
                                        }
                                        this.stateTime++;
                                        if (this.stateTime >= this.stateLength)
                                        {
                                            if (this.height != this.floatHeight)
                                            {
                                                this.state = 27;
                                                this.landSpeed = 1;
                                            }
                                            else
                                            {
                                                this.state = 0;
                                                this.stateTime = 0;
                                            }
                                        }

                                        break;
                                    }

                                case 27:
                                    {
                                        // Landing: height drops with a speed that doubles from 1.
                                        // From -20 it goes -19, -17, -13, -5, then 3 is clamped to
                                        // 0 and the actor stands.
                                        SetAction(0);
                                        this.height = this.height + this.landSpeed;
                                        this.landSpeed = this.landSpeed * 2;
                                        if (this.height >= 0)
                                        {
                                            this.height = 0;
                                            this.state = 0;
                                        }

                                        break;
                                    }

                                case 22:
                                    {
                                        // Rises and falls with UpdateFly while drifting along
                                        // hitDir. On landing, UpdateFly switches to the bounce
                                        // state.
                                        UpdateFly();
                                        UpdateMove(this.hitDir);
                                        break;
                                    }

                                case 10:
                                    {
                                        // Knockdown shows action 4 on its first frame and lying
                                        // action 6 afterwards, then goes to state 6 after
                                        // stateLength frames.
                                        if (this.stateTime == 0)
                                        {
                                            SetAction(4);
                                        }
                                        else
                                        {
                                            SetAction(6);
                                        }
                                        this.stateTime++;
                                        if (this.stateTime >= this.stateLength)
                                        {
                                            this.state = 6;
                                            this.actFlip = 0;
                                            this.stateTime = 0;
                                            this.pushX = 0;
                                            this.height = 0;
                                        }

                                        break;
                                    }

                                case 9:
                                    {
                                        // During the first three frames the sprite turns through a
                                        // fixed angle table, reversed for flip 1. For example,
                                        // stateTime 0 gives -45 with flip 0 and -145 with flip 1.
                                        // After that, the push halves and the lying action shows.
                                        if (this.stateTime < 3)
                                        {
                                            int[] leftAngles = new int[] { -45, -100, -145 };
                                            int[] rightAngles = new int[] { -145, -100, -45 };
                                            int angle = leftAngles[this.stateTime % leftAngles.Length];
                                            if (this.flip == 1)
                                            {
                                                angle = rightAngles[this.stateTime % rightAngles.Length];
                                            }
                                            this.rotateAngle = angle;
                                            this.rotateY = -40;
                                            SetAction(4);
                                        }
                                        else
                                        {
                                            if (this.pushX > 0)
                                            {
                                                this.pushX = this.pushX / 2;
                                            }
                                            SetAction(6);
                                            this.rotateY = 0;
                                            this.rotateAngle = 0;
                                        }
                                        UpdateMove(this.hitDir);
                                        this.stateTime++;
                                        // After stateLength frames the actor lies (state 6) with
                                        // push and height cleared.
                                        if (this.stateTime >= this.stateLength)
                                        {
                                            this.state = 6;
                                            this.actFlip = 0;
                                            this.rotateAngle = 0;
                                            this.stateTime = 0;
                                            this.pushX = 0;
                                            this.height = 0;
                                        }

                                        break;
                                    }

                                case 23:
                                    {
                                        // Falls by liftSpeed. On touching the ground, or when
                                        // liftSpeed is not positive, it bounces into the fly state
                                        // with a new liftSpeed of |fallHeight| / 5, at least 3, or
                                        // 30 when fallHeight is 0. Example: fallHeight -40 gives
                                        // 8. The push doubles and the screen shakes.
                                        SetAction(5);
                                        this.height = this.height + this.liftSpeed;
                                        if (this.height >= 0 || this.liftSpeed <= 0)
                                        {
                                            int bounce = Win.Abs(this.fallHeight) / 5;
                                            if (bounce < 3)
                                            {
                                                bounce = 3;
                                            }
                                            this.pushX = this.pushX + this.pushX;
                                            this.height = 0;
                                            this.bounceTime = 0;
                                            this.liftSpeed = bounce;
                                            if (this.fallHeight == 0)
                                            {
                                                this.liftSpeed = 30;
                                            }
                                            this.state = 4;
                                            Win.ScreenShakes(2, 2);
                                        }
                                        UpdateMove(this.hitDir);
                                        break;
                                    }

                                case 24:
                                    {
                                        // Alternates between action 2 frame 1 and action 3 frame 3
                                        // with frame parity, flying without UpdateFly changing the
                                        // action. Landing clears actFlip, and UpdateFly switches
                                        // to bounce.
                                        int[] frames = new int[] { 1, 3 };
                                        int frame = frames[Win.frameCount % frames.Length];
                                        SetAction(2 + Win.frameCount % frames.Length, frame);
                                        UpdateFly(false, true);
                                        UpdateMove(this.hitDir);
                                        if (this.height >= 0)
                                        {
                                            this.actFlip = 0;
                                        }
                                        break;
                                    }

                                case 25:
                                    {
                                        // angleAdd is 50, or -50 with flip 1, with the pivot
                                        // raised 40. On landing the rotation is cleared and
                                        // UpdateFly switches to bounce.
                                        this.angleAdd = 50;
                                        if (this.flip == 1)
                                        {
                                            this.angleAdd = -50;
                                        }
                                        this.rotateY = -40;
                                        SetAction(3);
                                        UpdateFly(false, true);
                                        UpdateMove(this.hitDir);
                                        if (this.height >= 0)
                                        {
                                            this.rotateY = 0;
                                            this.rotateAngle = 0;
                                            this.angleAdd = 0;
                                        }

                                        break;
                                    }

                                case 26:
                                    {
                                        UpdateFly();
                                        UpdateMove(this.hitDir);
                                        break;
                                    }

                                case 4:
                                    {
                                        UpdateFly();
                                        UpdateMove(this.hitDir);
                                        break;
                                    }

                                case 5:
                                    {
                                        // Bounce after landing; UpdateStretch decides between
                                        // standing and lying.
                                        UpdateStretch();
                                        UpdateMove(this.hitDir);
                                        break;
                                    }

                                case 6:
                                    {
                                        // A fallAnimTime above 2 shows action 5 before the lying
                                        // action 6. InitSuffer sets it to 5 when a lying actor is
                                        // hit again, which shows action 5 for three frames.
                                        if (this.fallAnimTime > 2)
                                        {
                                            SetAction(5);
                                        }
                                        else
                                        {
                                            SetAction(6);
                                        }
                                        if (this.fallAnimTime > 0)
                                        {
                                            this.fallAnimTime--;
                                        }
                                        UpdateFall();
                                        break;
                                    }
                            }

                            break;
                        }

                    case TypeObject:
                        {
                            // Objects replay their current action each frame and have no
                            // hit-reaction states.
                            SetAction(this.curCycleID);
                            break;
                        }

                    case TypeBullet:
                        {
                            // A bullet moves by its step each frame and then hits according to
                            // attack.attackType: 0 hits the player side, 1 hits enemies, 2 hits both. A
                            // bullet's attack must not be null here.
                            SetAction(this.dir);
                            this.curPosX = this.curPosX + this.stepX;
                            this.worldX = this.worldX + this.stepX;
                            this.curPosY = this.curPosY + this.stepY;
                            this.worldY = this.worldY + this.stepY;
                            switch (this.attack.attackType)
                            {
                                case 0:
                                    {
                                        NpcFight();
                                        break;
                                    }

                                case 1:
                                    {
                                        RoleFight();
                                        break;
                                    }

                                case 2:
                                    {
                                        NpcFight();
                                        RoleFight();
                                        break;
                                    }
                            }
                            break;
                        }
                }
            }
            else
            {
                // The acting branch runs the scripted action and its hit checks. For the player,
                // hits are skipped when attackType is 3.
                SetAction(this.curCycleID);
                // roleId 0 checks its hits unless the attack is missing or has attackType 3, then
                // moves with the push like a standing actor.
                if (this.roleId == 0)
                {
                    if (this.attack != null && this.attack.attackType != 3)
                    {
                        RoleFight();
                    }
                    UpdateMove(this.flip);
                    if (this.friction == true)
                    {
                        if (this.pushX != 0)
                        {
                            this.pushX = this.pushX / 2;
                        }
                        if (this.pushY != 0)
                        {
                            this.pushY = this.pushY / 2;
                        }
                    }
                }
                else
                {
                    // Other acting actors check hits by attackType only when they have an Attack,
                    // then are pushed toward their facing side.
                    if (this.attack != null)
                    {
                        switch (this.attack.attackType)
                        {
                            case 0:
                                {
                                    NpcFight();
                                    break;
                                }

                            case 1:
                                {
                                    RoleFight();
                                    break;
                                }

                            case 2:
                                {
                                    NpcFight();
                                    RoleFight();
                                    break;
                                }
                        }
                    }
                    NpcFightMove(2 + this.flip, this.pushX);
                    if (this.friction == true)
                    {
                        if (this.pushX != 0)
                        {
                            this.pushX = this.pushX / 2;
                        }
                        if (this.pushY != 0)
                        {
                            this.pushY = this.pushY / 2;
                        }
                    }
                }
                // The held actor is placed at the holder's position plus the hold offsets every
                // frame and shown in holdAction. When it is roleId 0, the screen follows through
                // Script_SetScreenLocal and that actor's own attack box is checked too.
                if (this.isHolding && this.objNpc != null)
                {
                    this.objNpc.SetAction(this.holdAction);
                    if (this.objNpc.roleId == 0)
                    {
                        int oldX = this.objNpc.worldX;
                        int oldY = this.objNpc.worldY;
                        this.objNpc.worldX = this.worldX + this.holdOffsetX;
                        this.objNpc.worldY = this.worldY + this.holdOffsetY;
                        Win.instance.Script_SetScreenLocal(this.objNpc.worldX, this.objNpc.worldY, oldX, oldY, this.holdFollow);
                        this.objNpc.RoleFight();
                    }
                    else
                    {
                        this.objNpc.worldX = this.worldX + this.holdOffsetX;
                        this.objNpc.worldY = this.worldY + this.holdOffsetY;
                    }
                    this.objNpc.height = this.height + this.holdHeight;
                }
            }
            // Held actors skip their own jump, so the holder controls their height.
            if (!this.isHeld)
            {
                JumpUpdata();
            }
            Update();
            if (!this.isActive)
            {
                // An inactive actor other than roleId 0 wakes and runs script entry 11 when
                // Win.player's 20 × 10 box overlaps a box extending activeRangeX and activeRangeY
                // on each side, and no script is running. With the defaults that box is 2000 ×
                // 1600.
                if (this.roleId != 0 && Win.player != null && Win.Collision(this.worldX - this.activeRangeX, this.worldY - this.activeRangeY, this.activeRangeX * 2, this.activeRangeY * 2, Win.player.worldX - 10, Win.player.worldY - 20, 20, 10) == true && this.scriptRunState == 0)
                {
                    this.isActive = true;
                    StartScript(11);
                }
            }
            else
            {
                if (this.roleId != 0)
                {
                    if (this.IsAction() == true && Win.player != null)
                    {
                        // A touch runs script entry 9 when Win.player's 10 × 10 box meets the
                        // trigger area while no script runs and the delay has expired. The delay
                        // restarts at triggerInterval.
                        if (this.triggerW + this.triggerH == 0)
                        {
                            if (Win.Collision(this.worldX - this.triggerRange, this.worldY - this.triggerRange, this.triggerRange * 2, this.triggerRange * 2, Win.player.worldX - 5, Win.player.worldY - 5, 10, 10) == true && this.scriptRunState == 0 && this.triggerDelay <= 0)
                            {
                                this.triggerDelay = this.triggerInterval;
                                StartScript(9);
                            }
                        }
                        else
                        {
                            if (Win.Collision(this.worldX + this.triggerX, this.worldY + this.triggerY, this.triggerW, this.triggerH, Win.player.worldX - 5, Win.player.worldY - 5, 10, 10) == true && this.scriptRunState == 0 && this.triggerDelay <= 0)
                            {
                                this.triggerDelay = this.triggerInterval;
                                StartScript(9);
                            }
                        }
                    }
                    // The delay counts down every frame while the actor is active, whether or not
                    // the trigger fires.
                    if (this.triggerDelay > 0)
                    {
                        this.triggerDelay--;
                    }
                }
            }
            MoveAuto();
            // After a 6-frame delay, lostHp drains in growing steps. For example, from 50: 50 - 11
            // = 39, 39 - 21 = 18, 18 - 31 = -13. The hp > 0 and lostHp > 0 checks stop the drain,
            // and AddHp clamps a negative lostHp to 0.
            if (this.hp > 0 && this.lostHp > 0)
            {
                this.lostHpDelay++;
                byte delay = 6;
                if (this.lostHpDelay >= delay)
                {
                    this.lostHpDelay = delay;
                    this.lostHpStep = this.lostHpStep + 10;
                    this.lostHp = this.lostHp - this.lostHpStep;
                }
            }
            // In gameMode 2, living actors other than role types regenerate every fifth frame
            // while they can update. hp and mp regenerate only while above 0.
            if (Win.gameMode == 2 && this.isDead == false && this.IsUpdata() == true && Win.frameCount % 5 == 0 && this.type != TypeRole)
            {
                if (this.hp > 0)
                {
                    AddHp(this.hpRegen);
                }
                if (this.mp > 0)
                {
                    AddMp(this.mpRegen);
                }
            }
            // Wind from this actor moves others after this actor's own movement for the frame.
            WindEffect();
            // sinkSpeed lowers the actor toward the ground and stops at 0, while riseSpeed lifts
            // it without any limit.
            if (this.sinkSpeed > 0)
            {
                this.height = this.height + this.sinkSpeed;
                if (this.height > 0)
                {
                    this.height = 0;
                }
            }
            if (this.riseSpeed > 0)
            {
                this.height = this.height - this.riseSpeed;
            }
            // shakeTime alternates shakeX ±2 by its own parity and zeroes it on the last tick.
            if (this.shakeTime > 0)
            {
                if (this.shakeTime % 2 == 0)
                {
                    this.shakeX = 2;
                }
                else
                {
                    this.shakeX = -2;
                }
                this.shakeTime--;
                if (this.shakeTime == 0)
                {
                    this.shakeX = 0;
                }
            }
            // roleId 0 at 0 hp in gameMode 2 is set back to 1 hp, so this block runs only once. It
            // is marked dead and launched into the fly state, and UpdateFall later loads the
            // game-over script while gameOverPending is set.
            if (this.roleId == 0 && this.hp <= 0 && Win.gameMode == 2)
            {
                this.hp = 1;
                Win.gameOverPending = true;
                this.isDead = true;
                if (this.height == 0)
                {
                    this.height = -10;
                }
                this.pushX = 7;
                this.liftSpeed = 25;
                this.liftTime = 0;
                this.liftLength = 5;
                this.fallLength = 5;
                this.state = 4;
                SetAction(this.flip + 4);
            }
            // Scripted stepping moves by stepX/stepY each frame. When the count reaches 0, it ends
            // the action and returns to standing. For roleId 0 the position is also passed to
            // Script_SetNpcLocal.
            if (this.stepCount > 0)
            {
                this.stepCount--;
                this.curPosX = this.curPosX + this.stepX;
                this.curPosY = this.curPosY + this.stepY;
                this.worldX = this.worldX + this.stepX;
                this.worldY = this.worldY + this.stepY;
                SetAction(this.stepAction);
                if (this.roleId == 0)
                {
                    Win.instance.Script_SetNpcLocal(this.worldX, this.worldY);
                }
                if (this.stepCount == 0)
                {
                    this.isActing = false;
                    SetAction(0);
                }
            }
            // Attached bullets follow their owner each frame. attachFlipMode 0 copies the owner's facing and
            // attachFlipMode 1 mirrors it.
            if (this.type == TypeBullet && this.objNpc != null)
            {
                // x follows the owner plus selectedValue, mirrored by the owner's facing through
                // GetRLX. y and height add the attach offsets to the owner's.
                this.worldX = this.curPosX = this.objNpc.GetRLX(this.selectedValue) + this.objNpc.worldX;
                this.worldY = this.curPosY = this.attachOffsetY + this.objNpc.worldY + this.attachExtraY;
                this.height = this.attachOffsetHeight + this.objNpc.height;
                if (this.attachFlipMode == 0)
                {
                    this.flip = this.objNpc.flip;
                }
                if (this.attachFlipMode == 1)
                {
                    if (this.objNpc.flip == 1)
                    {
                        this.flip = 0;
                    }
                    else
                    {
                        this.flip = 1;
                    }
                }
            }
        }

        /// <summary>
        /// Timer countdown, separate from Updata.
        /// </summary>
        public void UpData2()
        {
            // Scripted bullets (isActing) never age.
            if (this.type == TypeBullet && this.isActing == false && this.lifeTime >= 0)
            {
                this.lifeTime--;
                if (this.lifeTime < 0)
                {
                    this.isRemoved = true;
                }
            }
            if (this.coolDown > 0)
            {
                this.coolDown--;
            }
            if (this.invincibleTime > 0)
            {
                this.invincibleTime--;
            }
            // hitLock counts down only on frames where neither hitPause nor hitStop is active, so
            // the lock outlasts the hit freeze.
            if (this.hitLock > 0 && this.hitPause == 0 && this.hitStop == 0)
            {
                this.hitLock--;
            }
        }

        /// <summary>
        /// Grabs objNpc, which must already be set. With limit set, an offset larger than the
        /// current distance is cut to half that distance. faceDir -1 matches this fighter's facing, 1
        /// faces left, and 2 or more faces right.
        /// </summary>
        public void SetObjNpc(int action, int offsetX, int offsetY, int offsetHeight, int rotate, bool limit, int faceDir, bool follow)
        {
            this.objNpc.isHeld = true;
            if (limit)
            {
                int distance = Win.Abs(this.objNpc.worldX - this.worldX);
                if (offsetX > distance)
                {
                    offsetX = distance / 2;
                }
            }
            this.holdOffsetX = offsetX;
            // The x offset is mirrored when this actor faces -x. For example, offset 30 with flip
            // 1 places the held actor at worldX - 30.
            if (this.flip == 1)
            {
                this.holdOffsetX = -offsetX;
            }
            // By default the held actor faces back toward the holder through GetWayBack; faceDir
            // overrides that below.
            this.objNpc.flip = GetWayBack();
            this.isHolding = true;
            this.holdFollow = follow;
            this.holdAction = action;
            this.holdOffsetY = offsetY;
            this.holdHeight = offsetHeight;
            this.objNpc.rotateAngle = rotate;
            if (faceDir == -1)
            {
                this.objNpc.flip = this.flip;
            }
            if (faceDir > 0)
            {
                if (faceDir == 1)
                {
                    this.objNpc.flip = 1;
                }
                else
                {
                    this.objNpc.flip = 0;
                }
            }
            // Applies the hold at once, using the same placement Updata repeats each frame, so the
            // new position takes effect before the next update.
            if (this.isHolding && this.objNpc != null)
            {
                this.objNpc.SetAction(this.holdAction);
                if (this.objNpc.roleId == 0)
                {
                    int oldX = this.objNpc.worldX;
                    int oldY = this.objNpc.worldY;
                    this.objNpc.worldX = this.worldX + this.holdOffsetX;
                    this.objNpc.worldY = this.worldY + this.holdOffsetY;
                    Win.instance.Script_SetScreenLocal(this.objNpc.worldX, this.objNpc.worldY, oldX, oldY, follow);
                }
                else
                {
                    this.objNpc.worldX = this.worldX + this.holdOffsetX;
                    this.objNpc.worldY = this.worldY + this.holdOffsetY;
                }
                this.objNpc.height = this.height + this.holdHeight;
            }
        }

        /// <summary>
        /// Starts a jump that JumpUpdata plays each frame. It rises for upTime frames with a speed
        /// halving from speedUp, then falls with a doubling speed. When both target coordinates are
        /// non-zero, the actor walks toward the target while airborne.
        /// </summary>
        public void Jump(int speedUp, int upTime, int targetX, int targetY, bool keepMoving)
        {
            this.jumpSpeed = speedUp;
            this.jumpUpTime = upTime;
            this.jumpTargetX = targetX;
            this.jumpTargetY = targetY;
            this.jumpTime = 0;
            this.isJumping = true;
            this.jumpKeepMove = keepMoving;
        }

        /// <summary>
        /// Example: speedUp 16 and upTime 3 give -16, -24, -28, then the fall goes -26, -22, -14,
        /// and 2 lands at 0.
        /// </summary>
        public void JumpUpdata()
        {
            if (this.isJumping)
            {
                if (this.jumpTime < this.jumpUpTime)
                {
                    this.height = this.height - this.jumpSpeed;
                    if (this.jumpSpeed > 1)
                    {
                        this.jumpSpeed = this.jumpSpeed / 2;
                    }
                }
                else
                {
                    this.height = this.height + this.jumpSpeed;
                    this.jumpSpeed = this.jumpSpeed * 2;
                }
                this.jumpTime++;
                if (this.jumpTargetX != 0 && this.jumpTargetY != 0)
                {
                    MovePath(this.jumpTargetX, this.jumpTargetY);
                }
                if (this.height >= 0)
                {
                    this.isJumping = false;
                    this.height = 0;
                    this.jumpTargetX = 0;
                    this.jumpTargetY = 0;
                    // Unless keepMoving was requested, landing clears the push so the actor stops
                    // where it lands.
                    if (this.jumpKeepMove == false)
                    {
                        this.pushX = 0;
                        this.pushY = 0;
                    }
                }
            }
        }

        /// <summary>
        /// A player running a skill's script entry (count above 99) adds the skill's level percent
        /// of base attack, then buffs and equipment.
        /// </summary>
        public int GetAttack()
        {
            int result = this.attackPower;
            if (this.roleId == 0)
            {
                if (this.count > 99 && this.scriptRunState == 1)
                {
                    int skillId = Skill.GetIDinState(this.count);
                    int skillAttack = Skill.GetLevelAttack(skillId);
                    skillAttack = Win.GetNumCent(this.attackPower, skillAttack);
                    result = result + skillAttack;
                }
                // Equipment bonuses from Arm apply only to roleId 0.
                return result + GetAttackUP() + Arm.playerAttackBonus;
            }
            return result + GetAttackUP();
        }

        /// <summary>
        /// roleId 0 also gets Arm.playerDefenseBonus.
        /// </summary>
        public int GetDefend()
        {
            if (this.roleId == 0)
            {
                return this.defendPower + GetDefendUP() + Arm.playerDefenseBonus;
            }
            return this.defendPower + GetDefendUP();
        }

        /// <summary>
        /// AI stops while the fighter is held or while any effect with blockAI set to 1 is active.
        /// </summary>
        public bool IsAIRun()
        {
            if (this.isHeld)
            {
                return false;
            }
            if (this.exceptions != null)
            {
                for (int i = 0; i < this.exceptions.Count; i++)
                {
                    ExcepState excep = (ExcepState)this.exceptions[i];
                    if (excep.blockAI == 1)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the actor to standing on the ground with rotation, afterimages and the held flag
        /// cleared. Scripts and push are left untouched.
        /// </summary>
        public void ResetAction()
        {
            this.state = 0;
            this.actFlip = 0;
            this.isHeld = false;
            this.curFrame = 0;
            this.isShadow = false;
            this.shadowTime = 0;
            this.height = 0;
            this.rotateAngle = 0;
            this.angleAdd = 0;
        }

        /// <summary>
        /// Stops the running script and clears whatever an action may have left: push, lift,
        /// looping, rotation, afterimages, wind, visibility and holds. A released actor that is off
        /// its float height falls back through state 27.
        /// </summary>
        public void ScriptStop()
        {
            this.scriptTextPos = 0;
            this.scriptRunState = 0;
            this.yTranStepTime = 0;
            this.count = 0;
            this.isActing = false;
            Win.acu = 0;
            this.isShadow = false;
            if (this.shadowList != null)
            {
                this.shadowList.Clear();
            }
            this.pushX = 0;
            this.pushY = 0;
            this.actFlip = 0;
            this.rotateAngle = 0;
            this.angleAdd = 0;
            this.liftSpeed = 0;
            this.liftLength = 0;
            this.liftTime = 0;
            this.loopFrame = 0;
            this.keepFrame = false;
            this.keepMove = false;
            this.isVisible = true;
            this.isHolding = false;
            this.windOn = false;
            if (this.objNpc != null)
            {
                this.objNpc.isActing = false;
                this.objNpc.isHeld = false;
                this.objNpc.actFlip = 0;
                this.objNpc.rotateAngle = 0;
                this.objNpc.angleAdd = 0;
                if (this.objNpc.height != this.objNpc.floatHeight)
                {
                    this.objNpc.state = 27;
                    this.objNpc.landSpeed = 1;
                }
                this.objNpc = null;
            }
            // A role actor resets Win.fightersOnlyMode to 0 unless Win.keepFightersOnlyMode is 1
            // or the mode is -1.
            if (this.type == TypeRole && Win.keepFightersOnlyMode != 1 && Win.fightersOnlyMode != -1)
            {
                Win.fightersOnlyMode = 0;
            }
        }

        /// <summary>
        /// Compared with ScriptStop, this also stops the auto path and moveInAction, but keeps
        /// push, lift, looping and rotation, which InitSuffer then sets from the hit.
        /// </summary>
        public void ScriptReset()
        {
            this.scriptTextPos = 0;
            this.count = 0;
            this.keepFrame = false;
            this.keepMove = false;
            this.scriptRunState = 0;
            this.yTranStepTime = 0;
            AutoMoveStop();
            this.isShadow = false;
            if (this.shadowList != null)
            {
                this.shadowList.Clear();
            }
            this.moveInAction = false;
            this.isVisible = true;
            this.windOn = false;
            this.isActing = false;
            this.isHolding = false;
            this.windOn = false;
            if (this.objNpc != null)
            {
                this.objNpc.isActing = false;
                this.objNpc.isHeld = false;
                this.objNpc.actFlip = 0;
                this.objNpc.rotateAngle = 0;
                this.objNpc.angleAdd = 0;
                if (this.objNpc.height != this.objNpc.floatHeight)
                {
                    this.objNpc.state = 27;
                    this.objNpc.landSpeed = 1;
                }
                this.objNpc = null;
            }
            if (this.type == TypeRole && Win.keepFightersOnlyMode != 1 && Win.fightersOnlyMode != -1)
            {
                Win.fightersOnlyMode = 0;
            }
        }

        /// <summary>
        /// Sideways move in the swapped codes, where 2 adds to worldX and 3 subtracts. A step of 0
        /// returns before anything, so pushY is not applied on that call either.
        /// </summary>
        public void NpcFightMove(int way, int step)
        {
            if (step == 0)
            {
                return;
            }
            // A negative step reverses the direction and uses its size. For example, way 2 with
            // step -6 moves 6 toward smaller x.
            if (step < 0)
            {
                switch (way)
                {
                    case 2:
                        {
                            way = 3;
                            break;
                        }

                    case 3:
                        {
                            way = 2;
                            break;
                        }
                }
                step = Win.Abs(step);
            }
            // The horizontal step is applied only when both Win.CheckNpcMove and CheckMapBorder
            // allow it.
            if (Win.CheckNpcMove(this, way, step) == true && CheckMapBorder(way, step, 0, 0, MCanvas.screenWidth, MCanvas.screenHeight) == true)
            {
                switch (way)
                {
                    case 2:
                        {
                            this.worldX = this.worldX + step;
                            this.curPosX = this.curPosX + step;
                            break;
                        }

                    case 3:
                        {
                            this.worldX = this.worldX - step;
                            this.curPosX = this.curPosX - step;
                            break;
                        }
                }
            }
            // The vertical push is applied after the horizontal step, under the same two checks.
            if (this.pushY != 0)
            {
                if (this.pushY > 0)
                {
                    way = 0;
                }
                else
                {
                    way = 1;
                }
                int stepY = Win.Abs(this.pushY);
                if (Win.CheckNpcMove(this, way, stepY) == true && CheckMapBorder(way, stepY, 0, 0, MCanvas.screenWidth, MCanvas.screenHeight) == true)
                {
                    switch (way)
                    {
                        case 0:
                            {
                                this.worldY = this.worldY + stepY;
                                this.curPosY = this.curPosY + stepY;
                                break;
                            }

                        case 1:
                            {
                                this.worldY = this.worldY - stepY;
                                this.curPosY = this.curPosY - stepY;
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// A hit that interrupts the victim's action.
        /// </summary>
        public void InitSuffer(Attack hit, Point point, Plays attacker)
        {
            InitSuffer(hit, point, attacker, true);
        }

        /// <summary>
        /// Applies one hit in a fixed order. First come sound and hit-lock bookkeeping, the dodge
        /// roll, hit marks and knock direction. Then timings, bullet reflection, damage and
        /// invincibility for role types. Finally it releases anything held, interrupts the script,
        /// chooses the new state, runs script entry 3 and calls KillNpc when hp is gone.
        /// </summary>
        public void InitSuffer(Attack hit, Point point, Plays attacker, bool interrupt)
        {
            // A null hit becomes a default Attack for the attacker. A null point is placed 30
            // above the feet, following height.
            if (hit == null)
            {
                hit = new Attack(0, attacker);
            }
            Sound.PlaySound(hit);
            this.isActive = true;
            this.showHp = 1;
            if (point == null)
            {
                point = new Point(this.worldX, this.worldY - 30 + this.height);
            }
            // Hit lock and lastAttackId are recorded before the dodge roll, so a dodged hit still
            // locks out repeats of the same attack.
            this.hitLock = hit.hitLock;
            this.lastAttackId = hit.id;
            // A dodge shows one mark and ends the hit with no damage or state change. Held actors
            // cannot dodge.
            if (IsPass() == true && this.isHeld == false)
            {
                Win.AddAttackNum(1, point.x, point.y, 0, 2, 1, 0);
                return;
            }
            // Each int[2] in hitMarkRanges adds one mark whose style is picked between its two
            // values.
            if (hit.hitMarkRanges.Count > 0)
            {
                for (int i = 0; i < hit.hitMarkRanges.Count; i++)
                {
                    int[] range = (int[])hit.hitMarkRanges[i];
                    Win.AddAttackNum(1, point.x, point.y, 0, Win.GetRandom(range[0], range[1]), 0, point.Angle);
                }
            }
            else
            {
                Win.AddAttackNum(1, point.x, point.y, 0, Win.GetRandom(0, 0), 0, point.Angle);
            }
            // An airborne actor hit by an attack that does not lift or grab, and whose hitType is
            // not 15, gets the hit reconfigured as attack 1 through SetAttack. The original power
            // is kept.
            if (this.height != this.floatHeight && hit.liftSpeed == 0 && hit.grab == false && hit.hitType != 15)
            {
                int oldPower = hit.power;
                hit.SetAttack(1, attacker, hit.knockMode);
                hit.power = oldPower;
            }
            // knockMode 0 and 1 set the knock direction from the attacker's facing; 2 pushes away from the
            // contact point.
            switch (hit.knockMode)
            {
                case 0:
                    {
                        if (hit.direction == 0)
                        {
                            this.hitDir = 2;
                        }
                        else
                        {
                            this.hitDir = 3;
                        }
                        break;
                    }

                case 1:
                    {
                        if (hit.direction == 0)
                        {
                            this.hitDir = 3;
                        }
                        else
                        {
                            this.hitDir = 2;
                        }
                        break;
                    }

                case 2:
                    {
                        // Example: a victim at x 100 with contact at 120 gets hitDir 3, toward
                        // smaller x; with contact at 80 it gets 2. Contact exactly at 100 falls
                        // back to the attacker's direction.
                        if (this.worldX < point.x)
                        {
                            this.hitDir = 3;
                        }
                        if (this.worldX > point.x)
                        {
                            this.hitDir = 2;
                        }
                        if (this.worldX == point.x)
                        {
                            if (hit.direction == 0)
                            {
                                this.hitDir = 2;
                            }
                            else
                            {
                                this.hitDir = 3;
                            }
                        }
                        break;
                    }
            }
            // The hit's timings replace the victim's. The attacker's hitStop is set from the same
            // hit.
            this.stateLength = hit.stateLength;
            this.hitPause = hit.hitPause;
            this.hurtLength = hit.hurtLength;
            if (attacker != null)
            {
                attacker.hitStop = hit.hitStop;
            }
            // A keepAlive bullet struck by an attacker takes the attacker's attack type and power
            // and turns away from it. Example: stepX -6 with the attacker at x 200 and the bullet
            // at 150 becomes 6, then -6 with flip 1.
            if (this.type == TypeBullet && attacker != null)
            {
                if (this.keepAlive == false)
                {
                    this.lifeTime = 0;
                }
                else
                {
                    this.attack.attackType = attacker.attack.attackType;
                    this.attack.power = attacker.attack.power;
                    this.stepX = Win.Abs(this.stepX);
                    this.flip = 0;
                    if (attacker.worldX >= this.worldX)
                    {
                        this.stepX = -this.stepX;
                        this.flip = 1;
                    }
                }
            }
            // Damage starts from the hit's power. It is reduced against defence through
            // Win.GetAttack1 for role and partner actors and through Win.GetAttack2 for enemies.
            int damage = hit.power;
            if (this.type == TypeEnemy || this.type == TypeRole || this.type == TypePartner)
            {
                if (this.type == TypeRole || this.type == TypePartner)
                {
                    damage = Win.GetAttack1(hit.power, this.defendPower);
                }
                if (this.type == TypeEnemy)
                {
                    damage = Win.GetAttack2(hit.power, this.defendPower);
                }
                // Effect 4 on the victim doubles the damage.
                if (GetExceptionAttack() == true)
                {
                    damage = damage * 2;
                }
                // An attacker under effect 6 deals only Win.GetRandom(1, 10), which replaces any
                // doubling above.
                if (attacker != null && attacker.IisPowerDown() == true)
                {
                    damage = Win.GetRandom(1, 10);
                }
                // The hit's status effect is rolled by comparing exceptionRate against
                // Win.GetRandom(0, 100).
                if (hit.exceptionId >= 0 && Win.GetRandom(0, 100) < hit.exceptionRate)
                {
                    AddException(hit.exceptionId, hit.exceptionPower);
                }
                // hitType 15 deals no damage and, further down, skips the script stop and the
                // state change.
                if (hit.hitType == 15)
                {
                    damage = 0;
                }
                int numStyle = 3;
                if (damage > 0)
                {
                    if (IisPowerAttack() == true)
                    {
                        Win.AddAttackNum(1, point.x, point.y, 0, 0, 1, 0);
                        // A critical adds Win.criticalDamagePercent percent, shakes the screen, and lengthens both hit
                        // pause and the attacker's stop.
                        damage = damage + Win.GetNumCent(damage, Win.criticalDamagePercent);
                        Win.ScreenShakes(4, 4);
                        this.hitPause++;
                        if (attacker != null)
                        {
                            attacker.hitStop = attacker.hitStop + 3;
                        }
                        numStyle = 4;
                    }
                    // Enemies show the number in style 3, or style 4 after a critical. Role and
                    // partner actors always use style 0.
                    if (this.type == TypeEnemy)
                    {
                        Win.AddAttackNum(0, point.x, point.y - 30, damage, 0, numStyle, 0);
                    }
                    else
                    {
                        Win.AddAttackNum(0, point.x, point.y - 30, damage, 0, 0, 0);
                    }
                    DecHp(damage);
                }
            }
            // Any hit on a role actor grants power and clears the pause. It gives 6 frames of
            // invincibility, or 4 when held, and shortens hurt to 2.
            if (this.type == TypeRole)
            {
                Win.PowerGet(1);
                this.hitPause = 0;
                Win.playerHitCount++;
                if (this.isHeld == false)
                {
                    this.invincibleTime = 6;
                }
                else
                {
                    this.invincibleTime = 4;
                }
                this.hurtLength = 2;
            }
            // A victim that was holding someone drops them. The dropped actor lands through state
            // 27 if it is off its float height.
            if (this.objNpc != null)
            {
                this.objNpc.isActing = false;
                this.objNpc.isHeld = false;
                this.objNpc.actFlip = 0;
                this.objNpc.rotateAngle = 0;
                this.objNpc.angleAdd = 0;
                if (this.objNpc.height != this.objNpc.floatHeight)
                {
                    this.objNpc.state = 27;
                    this.objNpc.landSpeed = 1;
                }
                this.objNpc = null;
            }
            // Without super armor or effect 7, a hit on any actor other than an enemy stops its
            // script; objects always stop theirs.
            if (IisPower() == false && this.type != TypeEnemy && hit.hitType != 15)
            {
                ScriptReset();
            }
            if (this.type == TypeObject)
            {
                ScriptReset();
            }
            if (IisPower() == false)
            {
                if (this.type == TypeEnemy || this.type == TypeRole || this.type == TypePartner)
                {
                    // Only an interrupting hit whose hitType is not 15 resets a fighter's action
                    // and sets push and lift from the hit.
                    if (interrupt == true && hit.hitType != 15)
                    {
                        ScriptReset();
                        ResetAttackParam();
                        // A grabbing hit leaves the victim acting unless it resists grabs. Any
                        // previous holder releases it, and the attacker becomes its holder.
                        if (this.resistGrab == false)
                        {
                            this.isActing = hit.grab;
                        }
                        if (this.isActing == true)
                        {
                            ReObjNpc(this.roleId);
                            attacker.objNpc = this;
                            this.isGrabbed = true;
                            this.loopFrame = 0;
                        }
                        this.pushX = hit.pushX;
                        this.liftSpeed = hit.liftSpeed;
                        this.liftLength = hit.liftLength;
                        this.fallLength = hit.fallLength;
                        // A lying actor (state 6) only replays its fall animation. A resting actor
                        // enters the hit's target state. An airborne actor changes state only when
                        // the hit lifts it.
                        if (hit.hitType != 15)
                        {
                            if (this.state == 6)
                            {
                                this.fallAnimTime = 5;
                            }
                            else
                            {
                                if (this.height == this.floatHeight)
                                {
                                    this.state = hit.targetState;
                                    this.sufferState = hit.sufferState;
                                }
                                else
                                {
                                    if (this.liftSpeed != 0)
                                    {
                                        this.state = hit.targetState;
                                        this.sufferState = hit.sufferState;
                                    }
                                }
                            }
                            this.dir = GetCurrentDir(this.hitDir);
                            // Super armor cancels a push and resistLift cancels a lift, both
                            // returning the actor to standing.
                            if (this.pushX > 0 && this.superArmor == true)
                            {
                                this.state = 0;
                                ResetAttackParam();
                            }
                            else
                            {
                                if (this.liftSpeed > 0 && this.resistLift == true)
                                {
                                    this.state = 0;
                                    ResetAttackParam();
                                }
                            }
                        }
                        if (this.isShadow)
                        {
                            this.isShadow = false;
                            this.shadowList.Clear();
                        }
                    }
                }
            }
            // When hit.changed is set, SetAttack is called again with hit.baseId.
            if (hit.changed)
            {
                hit.SetAttack(hit.baseId, attacker, hit.knockMode, false);
            }
            // type <= TypeEnemy means role or enemy. These get an extra mark when their current
            // action is 7 or higher.
            if (curCycleID >= 7 && this.type <= TypeEnemy)
            {
                Win.AddAttackNum(1, point.x, point.y, 0, 1, 1, 0);
            }
            // roleId 0 below 10% of maxHp calls Win.instance.AmdUseGood for Win.player. For
            // example, maxHp 500 triggers it below 50.
            if (this.roleId == 0 && !this.isDead && this.hp < this.maxHp * 10 / 100)
            {
                Win.instance.AmdUseGood(Win.player, 0);
            }
            this.hitCount++;
            // Living fighters run script entry 3 only when they are neither acting nor held. Dead
            // fighters and all other types always run it.
            if ((this.type == TypeEnemy || this.type == TypeRole || this.type == TypePartner) && this.isDead == false && this.hp > 0)
            {
                if (this.isActing == false && this.isHeld == false)
                {
                    this.StartScript(3);
                }
            }
            else
            {
                StartScript(3);
            }

            // A surviving actor off its float height shows the rising action unless it is held,
            // armored or hit with hitType 15. fallHeight is recorded for a later slam bounce.
            if (this.isDead == false && this.hp > 0)
            {
                if (this.height != this.floatHeight && this.isHeld == false && IisPower() == false && this.type <= TypeEnemy && hit.hitType != 15)
                {
                    SetAction(4);
                }
                this.fallHeight = this.height;
            }
            // Death is handed to Win.instance.KillNpc after all the reactions above.
            if (this.hp <= 0)
            {
                Win.instance.KillNpc(this);
            }
        }

        /// <summary>
        /// A hit by attack id with no attacker. The point is 30 above the feet, as in the main
        /// overload.
        /// </summary>
        public void InitSuffer(int attackId)
        {
            InitSuffer(new Attack(attackId), new Point(this.worldX, this.worldY - 30 + this.height));
        }

        public void InitSuffer(Attack hit, Point point)
        {
            InitSuffer(hit, point, null);
        }

        /// <summary>
        /// Makes every holder of an actor with roleId id let go, so a grabbed actor ends up with a
        /// single holder. It matches by roleId, so holders of other actors with the same id also
        /// let go.
        /// </summary>
        public void ReObjNpc(int id)
        {
            for (int i = 0; i < Win.animations.Count; i++)
            {
                Animation ani = (Animation)Win.animations[i];
                if (ani == null || ani.playType != 0)
                {
                    continue;
                }
                Plays npc = (Plays)ani;
                if (npc.objNpc != null && npc.objNpc.roleId == id)
                {
                    npc.objNpc.isHeld = false;
                    npc.isHolding = false;
                    npc.objNpc = null;
                }
            }
        }

        /// <summary>
        /// Clears action state after an interruption. An actor at 0 hp returns at once, so its
        /// death motion is not reset.
        /// </summary>
        public void ResetAttackParam()
        {
            if (this.hp <= 0)
            {
                return;
            }
            if (this.roleId == 0)
            {
                Win.acu = 0;
            }
            // A held actor keeps its rotation and transform, because the holder set them in
            // SetObjNpc.
            if (this.isHeld == false)
            {
                this.actFlip = 0;
                this.opacity = 100;
                this.tintColor = 0;
                this.angleAdd = 0;
                this.rotateAngle = 0;
                this.heightAdd = 0;
                this.widthAdd = 0;
            }
            this.isActing = false;
            this.windOn = false;
            this.isJumping = false;
            this.jumpTargetX = 0;
            this.jumpTargetY = 0;
            this.pushX = 0;
            this.pushY = 0;
            this.stateTime = 0;
            this.hurtTime = 0;
            this.hurtCounter = 0;
            this.liftTime = 0;
        }

        /// <summary>
        /// Mirrors an x offset when the actor faces -x. For example, 20 becomes -20 with flip 1.
        /// </summary>
        public int GetRLX(int offset)
        {
            if (this.flip == 1)
            {
                offset = -offset;
            }
            return offset;
        }

        /// <summary>
        /// Rising half of a lift: for the first liftLength calls, height rises by liftSpeed and the
        /// speed halves. liftTime counts every call.
        /// </summary>
        public void UpdateJumpUp()
        {
            if (this.liftTime < this.liftLength)
            {
                this.height = this.height - this.liftSpeed;
                if (this.liftSpeed > 1)
                {
                    this.liftSpeed = this.liftSpeed / 2;
                }
            }
            this.liftTime++;
        }

        /// <summary>
        /// Falling half: height drops by liftSpeed, the speed doubles each call, and height is
        /// clamped at 0.
        /// </summary>
        public void UpdateJumpDown()
        {
            this.height = this.height + this.liftSpeed;
            this.liftSpeed = this.liftSpeed * 2;
            if (this.height >= 0)
            {
                this.height = 0;
            }
        }

        /// <summary>
        /// Example: liftSpeed 25 with liftLength 5 rises -25, -37, -43, -46, -47, then falls -46,
        /// -44, -40, -32, -16, and 16 lands at 0. Landing resets the bounce speed to 4 and, with
        /// toBounce, enters state 5. A liftSpeed of 0 lands at once.
        /// </summary>
        public void UpdateFly(bool setAction, bool toBounce)
        {
            if (this.liftTime < this.liftLength)
            {
                if (setAction)
                {
                    SetAction(4);
                }
                this.height = this.height - this.liftSpeed;
                if (this.liftSpeed > 1)
                {
                    this.liftSpeed = this.liftSpeed / 2;
                }
            }
            else
            {
                if (setAction)
                {
                    SetAction(5);
                }
                this.height = this.height + this.liftSpeed;
                this.liftSpeed = this.liftSpeed * 2;
            }
            this.liftTime++;
            if (this.height >= 0 || this.liftSpeed <= 0)
            {
                this.isJumping = false;
                this.height = 0;
                this.bounceTime = 0;
                this.liftSpeed = 4;
                if (toBounce)
                {
                    this.state = 5;
                }
            }
        }

        /// <summary>
        /// The same flag controls both the action switching and the bounce.
        /// </summary>
        public void UpdateFly(bool value)
        {
            UpdateFly(value, value);
        }

        /// <summary>
        /// Default flight: switches actions and bounces on landing.
        /// </summary>
        public void UpdateFly()
        {
            UpdateFly(true);
        }

        /// <summary>
        /// Two rising calls, then a fall. Starting from liftSpeed 4: -4, -6, then -5, -3, and 1
        /// lands at 0. On landing the actor stands if canRecover is set and hp is above 0;
        /// otherwise it lies.
        /// </summary>
        public void UpdateStretch()
        {
            if (this.bounceTime < 2)
            {
                SetAction(4);
                this.height = this.height - this.liftSpeed;
                if (this.liftSpeed > 1)
                {
                    this.liftSpeed = this.liftSpeed / 2;
                }
            }
            else
            {
                SetAction(5);
                this.height = this.height + this.liftSpeed;
                this.liftSpeed = this.liftSpeed * 2;
            }
            if (this.height >= 0)
            {
                this.height = 0;
                if (this.canRecover == true && this.hp > 0)
                {
                    this.state = 0;
                    ResetAttackParam();
                }
                else
                {
                    this.state = 6;
                }
            }
            this.bounceTime++;
        }

        /// <summary>
        /// Counts lying frames up to fallLength. A dead roleId 0 then loads the game-over script
        /// once. Other dead actors are removed once, with kill counts and particles. A living actor
        /// stands up, runs script entry 4 and loses its push.
        /// </summary>
        public void UpdateFall()
        {
            this.fallTime++;
            if (this.fallTime >= this.fallLength)
            {
                this.fallTime = 0;
                if (this.isDead == true)
                {
                    if (this.type == TypeRole)
                    {
                        if (Win.gameOverPending == true)
                        {
                            Achieve.calcRoleDeadCount++;
                            Win.Script_LoadScript("/over.ms");
                            Win.gameOverPending = false;
                            Win.player.pushX = 0;
                        }
                    }
                    else
                    {
                        if (this.isRemoved == false)
                        {
                            this.isRemoved = true;
                            if (this.type == TypeEnemy)
                            {
                                if (this.subType == 1)
                                {
                                    Achieve.calcKillBossCount++;
                                    Win.boss = null;
                                }
                                else
                                {
                                    Achieve.calcKillMonsterCount++;
                                }
                            }
                            Soul(5);
                        }
                    }
                }
                else
                {
                    // roleId 0 gets 6 frames of invincibility when it gets up.
                    this.hitCount = 0;
                    this.state = 0;
                    if (this.roleId == 0)
                    {
                        this.invincibleTime = 6;
                    }
                    StartScript(4);
                    this.pushX = 0;
                    this.pushY = 0;
                }
                this.isHeld = false;
            }
        }

        /// <summary>
        /// For the player, a vertical way becomes the facing side and a negative push flips the
        /// side. The map scroller then moves by the absolute push. Other fighters move only for a
        /// positive sideways push, and up or down by the vertical push.
        /// </summary>
        public void UpdateMove(int way)
        {
            if (this.type == TypeRole)
            {
                if (way == 0 || way == 1)
                {
                    if (this.flip == 0)
                    {
                        way = 2;
                    }
                }
                if (way == 0 || way == 1)
                {
                    if (this.flip == 1)
                    {
                        way = 3;
                    }
                }
                if (this.pushX < 0)
                {
                    if (way == 2)
                    {
                        way = 3;
                    }
                    else
                    {
                        if (way == 3)
                        {
                            way = 2;
                        }
                    }
                }
                // speed is swapped for the push amount around the MoveMapAndRole calls and
                // restored afterwards.
                int oldSpeed = this.speed;
                this.speed = Win.Abs(this.pushX);
                // Only roleId 0 moves in the role branch; other role actors keep their position
                // here.
                if (this.roleId == 0 && this.speed != 0)
                {
                    Win.instance.MoveMapAndRole(this, way, true);
                    if (this.pushY != 0)
                    {
                        this.speed = this.pushY;
                        if (this.pushY < 0)
                        {
                            way = 0;
                        }
                        else
                        {
                            way = 1;
                        }
                        Win.instance.MoveMapAndRole(this, way, true);
                    }
                }
                this.speed = oldSpeed;
            }
            else
            {
                if (this.pushX > 0)
                {
                    if (Win.CheckNpcMove(this, way, this.pushX) && CheckMapBorder(way, this.pushX, 0, 0, MCanvas.screenWidth, MCanvas.screenHeight))
                    {
                        switch (way)
                        {
                            case 2:
                                {
                                    this.worldX = this.worldX + this.pushX;
                                    this.curPosX = this.curPosX + this.pushX;
                                    break;
                                }

                            case 3:
                                {
                                    this.worldX = this.worldX - this.pushX;
                                    this.curPosX = this.curPosX - this.pushX;
                                    break;
                                }
                        }
                    }
                }
                if (this.pushY != 0)
                {
                    if (this.pushY < 0)
                    {
                        way = 0;
                    }
                    else
                    {
                        way = 1;
                    }
                    if (Win.CheckNpcMove(this, way, this.pushY) && CheckMapBorder(way, this.pushY, 0, 0, MCanvas.screenWidth, MCanvas.screenHeight))
                    {
                        switch (way)
                        {
                            case 0:
                                {
                                    this.worldY = this.worldY + this.pushY;
                                    this.curPosY = this.curPosY + this.pushY;
                                    break;
                                }

                            case 1:
                                {
                                    this.worldY = this.worldY + this.pushY;
                                    this.curPosY = this.curPosY + this.pushY;
                                    break;
                                }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs when an action passes its last frame. loopFrame is clamped to the last frame and
        /// playback jumps back to it. Bullets return to state 0, and other types restore type and
        /// dir when restoreType is set.
        /// </summary>
        public override void Reset()
        {
            if (this.curFrame >= this.totalFrame)
            {
                if (this.loopFrame >= this.totalFrame)
                {
                    this.loopFrame = this.totalFrame - 1;
                }
                this.curFrame = this.loopFrame;
                switch (this.type)
                {
                    case TypeBullet:
                        {
                            this.state = 0;
                            break;
                        }

                    default:
                        {
                            this.curFrame = this.loopFrame;
                            if (this.restoreType != -1)
                            {
                                this.type = (byte)this.restoreType;
                                this.dir = this.restoreDir;
                            }
                            break;
                        }
                }
            }
            // Standing clears sufferState to -1.
            if (this.state == 0)
            {
                this.sufferState = -1;
            }
        }

        /// <summary>
        /// Lands a floating actor through state 27 if it is standing, walking or attacking.
        /// </summary>
        public void DownFly()
        {
            DownFly(true);
        }

        /// <summary>
        /// With check, an actor is grounded only from states 0, 1 or 7 and when it is not jumping;
        /// without check, any actor off the ground starts landing. An actor already at height 0 is
        /// left alone.
        /// </summary>
        public void DownFly(bool check)
        {
            if (this.height != 0)
            {
                if (check)
                {
                    if (this.state == 0 || this.state == 1 || this.state == 7)
                    {
                        if (this.isJumping == false)
                        {
                            this.state = 27;
                            this.landSpeed = 1;
                        }
                    }
                }
                else
                {
                    this.state = 27;
                    this.landSpeed = 1;
                }
            }
        }

        public bool IsShow()
        {
            if (!this.isVisible)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Draws nothing until images are loaded.
        /// </summary>
        public override void Draw(GraphicsJava g)
        {
            if (this.imgs == null)
            {
                return;
            }
            // While Win.fightersOnlyMode > 0 only the player, enemies and bullets are drawn.
            if (this.type != TypeEnemy && this.type != TypeRole && this.type != TypeBullet && Win.fightersOnlyMode > 0)
            {
                return;
            }
            int x = this.GetMapX();
            int y = this.GetMapY();
            if (this.IsShow() == true)
            {
                if (this.type != TypeObject && this.type != TypeBullet || this.showShadow == true)
                {
                    if (Win.shadowAni != null)
                    {
                        int minX = -100;
                        int minY = -10;
                        // The ground shadow shrinks with height, within limits of -100
                        // and -10.
                        Win.shadowAni.widthAdd = this.shadowX + this.height / 2;
                        // Example: shadowX 0 and height -40 give widthAdd -20 and heightAdd -8. At
                        // height -300 they would be -150 and -60, clamped to -100 and -10.
                        if (Win.shadowAni.widthAdd < minX)
                        {
                            Win.shadowAni.widthAdd = minX;
                        }
                        Win.shadowAni.heightAdd = this.shadowY + this.height / 5;
                        if (Win.shadowAni.heightAdd < minY)
                        {
                            Win.shadowAni.heightAdd = minY;
                        }
                        Win.shadowAni.DrawAnimation(g, x, y, 0, 0, Win.frameCount);
                    }
                }
                // Afterimages are drawn before the sprite, so the sprite sits on top of its trail.
                DrawShadow(g, this.curFrameID);
                // flip 0 draws normally; flip 1 draws mirrored with mode 2, offset by shake and
                // height.
                if (this.flip == 0)
                {
                    Draw(g, x + this.shakeX, y + this.height);
                }
                else
                {
                    Draw(g, x + this.shakeX, y + this.height, this.curFrameID, this.imgs, 2);
                }
                // Hp bars use frame 10 for enemies and 11 for partners, and appear only after the
                // first hit.
                if (this.type == TypeEnemy || this.type == TypePartner)
                {
                    if (this.hp > 0 && this.showHp == 1)
                    {
                        if (this.type == TypeEnemy)
                        {
                            drawMinHp(g, x, y, 10, this.hp, this.maxHp, -2, this.hpRect);
                        }
                        if (this.type == TypePartner)
                        {
                            drawMinHp(g, x, y, 11, this.hp, this.maxHp, -2, this.hpRect);
                        }
                    }
                }
            }
            // RunException runs only in gameMode 2, which is also the only place effect timers
            // count down.
            if (Win.gameMode == 2)
            {
                RunException(g, x, y);
            }
        }

        /// <summary>
        /// Draws the bar background above the body at yBody + 3, then the fill through
        /// MenuItem.drawLoads. Without a rect it uses hpBarAni's frame size at (-38, -9).
        /// </summary>
        public void drawMinHp(GraphicsJava g, int x, int y, int frame, int value, int max, int offset, Rection rect)
        {
            int barX = -38;
            int barY = -9;
            int top = this.yBody + 3;
            if (Win.hpBarAni != null)
            {
                Win.hpBarAni.DrawAnimation(g, x + this.shakeX, y + this.height - top, 1, 0);
                if (rect == null)
                {
                    rect = new Rection(barX, barY, Win.hpBarAni.rects[frame].w, Win.hpBarAni.rects[frame].h);
                }
                MenuItem.drawLoads(g, x + this.shakeX + barX, y + this.height - top + barY, value, max, Win.hpBarAni, frame, 0, rect, offset);
            }
        }

        /// <summary>
        /// For each actor of windTargetType inside the wind area, this moves it windPower per axis
        /// toward the wind centre, or away from it when windReverse is set. Actors within windPower
        /// of the centre are left still. Example: windX 300 and power 5 move an actor at x 280 to
        /// 285.
        /// </summary>
        public void WindEffect()
        {
            if (this.windOn)
            {
                for (int i = 0; i < Win.animations.Count; i++)
                {
                    Animation ani = (Animation)Win.animations[i];
                    if (ani == null || ani.playType != 0)
                    {
                        continue;
                    }
                    Plays npc = (Plays)ani;
                    if (npc.type == this.windTargetType)
                    {
                        if (!Win.Collision(Win.cameraX + npc.worldX, Win.cameraY + npc.worldY, 1, 1, Win.cameraX + this.windX - this.windWidth, Win.cameraY + this.windY - this.windHeight, this.windWidth * 2, this.windHeight * 2))
                        {
                            continue;
                        }
                        // roleId 0 is moved directly, without collision checks, and the screen
                        // follows.
                        int oldX = npc.worldX;
                        int oldY = npc.worldY;
                        if (npc.roleId == 0)
                        {
                            if (npc.worldX < this.windX - this.windPower)
                            {
                                if (this.windAxis == 0 || this.windAxis == 1)
                                {
                                    if (this.windReverse == 0)
                                    {
                                        npc.worldX = npc.worldX + this.windPower;
                                    }
                                    else
                                    {
                                        npc.worldX = npc.worldX - this.windPower;
                                    }
                                }
                            }
                            if (npc.worldX > this.windX + this.windPower)
                            {
                                if (this.windAxis == 0 || this.windAxis == 1)
                                {
                                    if (this.windReverse == 0)
                                    {
                                        npc.worldX = npc.worldX - this.windPower;
                                    }
                                    else
                                    {
                                        npc.worldX = npc.worldX + this.windPower;
                                    }
                                }
                            }
                            if (npc.worldY < this.windY - this.windPower)
                            {
                                if (this.windAxis == 0 || this.windAxis == 2)
                                {
                                    if (this.windReverse == 0)
                                    {
                                        npc.worldY = npc.worldY + this.windPower;
                                    }
                                    else
                                    {
                                        npc.worldY = npc.worldY - this.windPower;
                                    }
                                }
                            }
                            if (npc.worldY > this.windY + this.windPower)
                            {
                                if (this.windAxis == 0 || this.windAxis == 2)
                                {
                                    if (this.windReverse == 0)
                                    {
                                        npc.worldY = npc.worldY - this.windPower;
                                    }
                                    else
                                    {
                                        npc.worldY = npc.worldY + this.windPower;
                                    }
                                }
                            }
                            if (npc.roleId == 0)
                            {
                                Win.instance.Script_SetScreenLocal(npc.worldX, npc.worldY, oldX, oldY);
                            }

                        }
                        else
                        {
                            // Other actors move through Move with collision checking. For them,
                            // code 3 adds to x and 1 adds to y.
                            if (npc.worldX < this.windX - this.windPower)
                            {
                                if (this.windAxis == 0 || this.windAxis == 1)
                                {
                                    if (this.windReverse == 0)
                                    {
                                        npc.Move(3, this.windPower, true);
                                    }
                                    else
                                    {
                                        npc.Move(2, this.windPower, true);
                                    }
                                }
                            }
                            if (npc.worldX > this.windX + this.windPower)
                            {
                                if (this.windAxis == 0 || this.windAxis == 1)
                                {
                                    if (this.windReverse == 0)
                                    {
                                        npc.Move(2, this.windPower, true);
                                    }
                                    else
                                    {
                                        npc.Move(3, this.windPower, true);
                                    }
                                }
                            }
                            if (npc.worldY < this.windY - this.windPower)
                            {
                                if (this.windAxis == 0 || this.windAxis == 2)
                                {
                                    if (this.windReverse == 0)
                                    {
                                        npc.Move(1, this.windPower, true);
                                    }
                                    else
                                    {
                                        npc.Move(0, this.windPower, true);
                                    }
                                }
                            }
                            if (npc.worldY > this.windY + this.windPower)
                            {
                                if (this.windAxis == 0 || this.windAxis == 2)
                                {
                                    if (this.windReverse == 0)
                                    {
                                        npc.Move(0, this.windPower, true);
                                    }
                                    else
                                    {
                                        npc.Move(1, this.windPower, true);
                                    }
                                }
                            }
                        }

                    }

                }

            }

        }

        /// <summary>
        /// Returns the flip opposite to this actor's, used to turn a held actor back toward its
        /// holder.
        /// </summary>
        public int GetWayBack()
        {
            if (this.flip == 1)
            {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// Spawns one "reff" actor through Script_AddNpc3 per call, at random offsets around this
        /// role actor.
        /// </summary>
        public void DrawRoleEffect(GraphicsJava g)
        {
            if (this.type == TypeRole && Win.frameCount % 1 == 0)
            {
                Win.Script_AddNpc3("reff", 0, 0, 10, 0, 0, this, 0, Win.GetRandom(-50, 50), Win.GetRandom(-5, 5), Win.GetRandom(-100, 10));
            }
        }

        /// <summary>
        /// Effect 19 spawns a red afterimage every third tick. The trail records a snapshot per
        /// frame and draws each with fading alpha (20 + 8 per step), keeping at most Win.maxShadowCount entries.
        /// </summary>
        public void DrawShadow(GraphicsJava g, int frame)
        {
            ExcepState excep = IsExceptions(19);
            if (excep != null)
            {
                this.effectMode = 1;
                if (excep.time % 3 == 0)
                {
                    Win.Script_AddNpc3(this.picName, 0, 0, 0, this.curCycleID, 0, this, 0, 0, 0, 0, 0, 0, false, 0, 0, 0, 0, 1, 0, 0, true, 0, 0, 0, 0, 0, 50, "0xff0000", 0);
                }
            }
            else
            {
                this.effectMode = 0;
            }
            // Trail points are recorded only while the actor can update. shadowTime keeps the
            // trail going for that many more calls after isShadow is cleared.
            if (this.isShadow || this.shadowTime > 0)
            {
                if (IsUpdata() == false)
                {
                    return;
                }
                if (this.shadowTime > 0)
                {
                    this.shadowTime--;
                }
                int flip = 0;
                if (this.flip == 1)
                {
                    flip = 2;
                }
                // Each snapshot stores x, y, height, frame and the draw flip, which is 2 when
                // mirrored.
                int[] shadow = new int[] { this.worldX, this.worldY, this.height, frame, flip };
                if (this.shadowList == null)
                {
                    this.shadowList = new ArrayList();
                }
                this.shadowList.Add(shadow);
                if (this.shadowList.Count > 0)
                {
                    for (int i = 0; i < this.shadowList.Count; i++)
                    {
                        int[] item = (int[])this.shadowList[i];
                        int posX = item[0];
                        int posY = item[1];
                        int posHeight = item[2];
                        int itemFrame = item[3];
                        int itemFlip = item[4];
                        // tintColor and opacity are set for the trail draw and reset right after, so the main
                        // sprite is unaffected.
                        this.tintColor = 267765;
                        // Older entries draw fainter: index 0 at 20 and each later one 8 more, so
                        // the fifth is at 52.
                        this.opacity = 20 + i * 8;
                        Draw(g, posX + Win.cameraX, posY + posHeight + Win.cameraY, itemFrame, this.imgs, itemFlip);
                        this.tintColor = 0;
                        this.opacity = 100;
                    }
                }
                // One removal per call is enough, because only one snapshot is added per call.
                if (this.shadowList.Count > Win.maxShadowCount)
                {
                    this.shadowList.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Ticks every active effect once per call. It draws its icon, applies tint and alpha, runs
        /// the per-effect action, shows the name briefly and removes the effect when its time runs
        /// out.
        /// </summary>
        public void RunException(GraphicsJava g, int x, int y)
        {
            if (this.exceptions == null)
            {
                return;
            }
            for (int i = 0; i < this.exceptions.Count; i++)
            {
                ExcepState excep = (ExcepState)this.exceptions[i];
                // iconOffsetMode 1 raises the icon by the full body height, 2 by half, and
                // anything else leaves it at the feet.
                if (Plays.exceptionAni != null && excep.iconAction > 0)
                {
                    int offset = 0;
                    switch (excep.iconOffsetMode)
                    {
                        case 1:
                            {
                                offset = this.yBody;
                                break;
                            }

                        case 2:
                            {
                                offset = this.yBody / 2;
                                break;
                            }
                    }

                    // Once the remaining time drops below endIconTime, the icon switches to
                    // endIconAction for the rest of the effect.
                    if (excep.time < excep.endIconTime && excep.endIconAction != 0)
                    {
                        excep.iconAction = excep.endIconAction;
                    }
                    if (Plays.exceptionAni != null && Plays.exceptionAni.actions != null)
                    {
                        Plays.exceptionAni.DrawAnimation(g, x, y + this.height - offset, excep.iconAction, 0, Win.frameCount);
                    }

                }
                // Tint and alpha are set for each effect in list order, so the last effect in the
                // list wins.
                this.tintColor = excep.color;
                this.opacity = excep.alpha;
                switch (excep.id)
                {
                    case 2:
                    case 3:
                    case 11:
                        {
                            // Ids 2, 3 and 11 take excep.hp every tickInterval only while hp
                            // exceeds it, so they never kill. Example: hp 30 with a tick of 10
                            // goes 20, 10, then stops.
                            if (excep.time % excep.tickInterval == 0 && this.hp > excep.hp)
                            {
                                this.hp = this.hp - excep.hp;
                                Win.AddAttackNum(0, this.worldX + Win.cameraX, this.worldY + Win.cameraY, excep.hp, 0, 0, 0);
                            }
                            break;
                        }

                    case 8:
                    case 10:
                        {
                            // Ids 8 and 10 force the hurt action while they last.
                            SetAction(2);
                            break;
                        }

                    case 19:
                        {
                            // While Win.rage is positive it follows the effect's remaining time.
                            // For example, time 120 with 30 frames per point gives 4.
                            if (Win.rage > 0)
                            {
                                Win.rage = excep.time / Win.rageFramesPerPoint;
                            }
                            break;
                        }
                }
                // The name rises above the actor for the first 10 ticks of an effect.
                excep.time--;
                if (excep.time > excep.duration - 10)
                {
                    Win.DrawString(g, excep.name, x - MCanvas.paddedSize, y + i * MCanvas.charHeight - (excep.duration - excep.time), 0);
                }
                // On expiry, id 15 clears attackBonus, tint and alpha are reset, and i is stepped
                // back so the next entry is not skipped.
                if (excep.time <= 0)
                {
                    switch (excep.id)
                    {
                        case 15:
                            {
                                this.attackBonus = 0;
                                break;
                            }
                    }
                    this.tintColor = 0;
                    this.opacity = 100;
                    this.exceptions.RemoveAt(i--);
                }
            }
        }

        /// <summary>
        /// Adds effect id with the duration set by ExcepState, or refreshes nothing if it is
        /// already active.
        /// </summary>
        public void AddException(int id)
        {
            AddException(id, 0, this.attackPower);
        }

        /// <summary>
        /// Adds effect id for time ticks, or refreshes an active one to that time.
        /// </summary>
        public void AddException(int id, int time)
        {
            AddException(id, time, this.attackPower);
        }

        /// <summary>
        /// Ids outside 0..ExcepState.data.DataLineNum are ignored. A repeat of an active effect only refreshes its time,
        /// and only when time is non-zero.
        /// </summary>
        public void AddException(int id, int time, int power)
        {
            if (this.exceptions == null)
            {
                this.exceptions = new ArrayList();
            }
            // id equal to DataLineNum is accepted.
            if (id < 0 || id > ExcepState.data.DataLineNum)
            {
                return;
            }
            if (!IsException(id))
            {
                ExcepState excep = new ExcepState(id);
                if (time != 0)
                {
                    // A time of 0 keeps the duration set by ExcepState(id).
                    excep.duration = excep.time = time;
                }
                this.exceptions.Add(excep);
            }
            else
            {
                for (int i = 0; i < this.exceptions.Count; i++)
                {
                    ExcepState excep = (ExcepState)this.exceptions[i];
                    if (excep.id == id && time != 0)
                    {
                        excep.duration = excep.time = time;
                    }
                }
            }
        }

        /// <summary>
        /// Removes every entry with this id, stepping i back after each removal.
        /// </summary>
        public void DelException(int id)
        {
            if (this.exceptions == null)
            {
                return;
            }
            for (int i = 0; i < this.exceptions.Count; i++)
            {
                ExcepState excep = (ExcepState)this.exceptions[i];
                if (excep.id == id)
                {
                    this.exceptions.RemoveAt(i--);
                }
            }
        }

        /// <summary>
        /// Reports whether any active effect has this id.
        /// </summary>
        public bool IsException(int id)
        {
            if (this.exceptions == null)
            {
                return false;
            }
            for (int i = 0; i < this.exceptions.Count; i++)
            {
                ExcepState excep = (ExcepState)this.exceptions[i];
                if (excep.id == id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first active effect with this id, or null.
        /// </summary>
        public ExcepState IsExceptions(int id)
        {
            if (this.exceptions == null)
            {
                return null;
            }
            for (int i = 0; i < this.exceptions.Count; i++)
            {
                ExcepState excep = (ExcepState)this.exceptions[i];
                if (excep.id == id)
                {
                    return excep;
                }
            }
            return null;
        }

        /// <summary>
        /// Effect 13 adds 2 to speed unless speedEffect is off.
        /// </summary>
        public int GetMoveSpeedUp()
        {
            if (!this.speedEffect)
            {
                return 0;
            }
            if (IsException(13))
            {
                return 2;
            }
            return 0;
        }

        /// <summary>
        /// Uses the first effect 14 or 17 found. A speedDown at least as large as speed is replaced
        /// by speed - speed / 5, so the actor keeps some speed. Example: speed 10 with speedDown 12
        /// returns 8, and GetSpeed gives 2.
        /// </summary>
        public int GetDrawSpeedUP()
        {
            if (!this.speedEffect)
            {
                return 0;
            }
            if (this.exceptions == null)
            {
                return 0;
            }
            for (int i = 0; i < this.exceptions.Count; i++)
            {
                ExcepState excep = (ExcepState)this.exceptions[i];
                if (excep.id == 14 || excep.id == 17)
                {
                    if (excep.speedDown >= this.speed)
                    {
                        return this.speed - this.speed / 5;
                    }
                    return excep.speedDown;
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns whether the fighter may act this frame. Objects with drawLayer 2 always may. In battle
        /// mode, pauses block everything, menus everything except UI, and any freezing effect blocks too.
        /// </summary>
        public bool IsUpdata()
        {
            if (this.drawLayer == 2)
            {
                return true;
            }
            if (Win.gameMode == 2)
            {
                if (Win.isSleep || Win.showTalkCount > 0)
                {
                    return false;
                }
                if (this.isStop == true)
                {
                    return false;
                }
                if (this.type == TypeUI)
                {
                    return true;
                }
                if (Menu.menus.Count > 0)
                {
                    return false;
                }
            }
            if (this.exceptions == null)
            {
                return true;
            }
            for (int i = 0; i < this.exceptions.Count; i++)
            {
                ExcepState excep = (ExcepState)this.exceptions[i];
                if (excep.blockUpdate == 1)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// False while any effect blocks attacking.
        /// </summary>
        public bool IsAttack()
        {
            if (this.exceptions == null)
            {
                return true;
            }
            for (int i = 0; i < this.exceptions.Count; i++)
            {
                ExcepState excep = (ExcepState)this.exceptions[i];
                if (excep.blockAttack == 1)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// False while any effect blocks movement or the actor cannot update at all.
        /// </summary>
        public bool IsMove()
        {
            if (this.exceptions == null)
            {
                return true;
            }
            for (int i = 0; i < this.exceptions.Count; i++)
            {
                ExcepState excep = (ExcepState)this.exceptions[i];
                if (excep.blockMove == 1)
                {
                    return false;
                }
            }
            if (IsUpdata() == false)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Effect 4 makes InitSuffer double the damage this actor takes.
        /// </summary>
        public bool GetExceptionAttack()
        {
            if (IsException(4))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Super armor or effect 7. InitSuffer then skips the script stop and the state change.
        /// </summary>
        public bool IisPower()
        {
            if (this.superArmor)
            {
                return true;
            }
            if (IsException(7))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Effect 9 makes SetDir reverse directions.
        /// </summary>
        public bool IsDir()
        {
            if (IsException(9))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Effect 6 on an attacker makes InitSuffer replace its damage with a small random value.
        /// </summary>
        public bool IisPowerDown()
        {
            if (IsException(6))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only enemy, role and partner actors lose hp and record lostHp.
        /// </summary>
        public void DecHp(int damage)
        {
            if (this.type == TypeEnemy || this.type == TypeRole || this.type == TypePartner)
            {
                this.hp = this.hp - damage;
                // Each new hit restarts the drain at step 1 and adds to the amount still to drain.
                this.lostHp = this.lostHp + damage;
                this.lostHpStep = 1;
                if (this.type == TypeRole && Win.fightersOnlyMode != -1)
                {
                    Win.fightersOnlyMode = 0;
                }
                // Any damage to an enemy restarts the combo timer at 25, counts the combo and
                // updates the maximum. It also restarts the UI menu 9995 from frame 0.
                if (this.type == TypeEnemy)
                {
                    Win.comboTime = 25;
                    Win.comboCount++;
                    if (Win.comboCount > Win.maxComboCount)
                    {
                        Win.maxComboCount = Win.comboCount;
                    }
                    Plays uiMenu = GameUI.GetUIMenu(9995);
                    if (uiMenu != null)
                    {
                        uiMenu.curFrame = 0;
                    }
                }
            }
            // hp never goes below 0, for any type.
            if (this.hp < 0)
            {
                this.hp = 0;
            }
        }

        /// <summary>
        /// Subtracts mp, clamping at 0.
        /// </summary>
        public void DecMp(int value)
        {
            this.mp = this.mp - value;
            if (this.mp < 0)
            {
                this.mp = 0;
            }
        }

        /// <summary>
        /// Negative values are ignored. Healing also shrinks lostHp, never below 0, and hp is
        /// capped at maxHp.
        /// </summary>
        public void AddHp(int value)
        {
            if (value < 0)
            {
                return;
            }
            this.hp = this.hp + value;
            if (this.lostHp > 0)
            {
                this.lostHp = this.lostHp - value;
            }
            if (this.lostHp < 0)
            {
                this.lostHp = 0;
            }
            if (this.hp > this.maxHp)
            {
                this.hp = this.maxHp;
            }
        }

        /// <summary>
        /// Negative values are ignored, and mp is capped at maxMp.
        /// </summary>
        public void AddMp(int value)
        {
            if (value < 0)
            {
                return;
            }
            this.mp = this.mp + value;
            if (this.mp > this.maxMp)
            {
                this.mp = this.maxMp;
            }
        }

        /// <summary>
        /// Follows autoPath one waypoint per call while the actor stands, walks or has moveInAction
        /// set, and can move. Reaching the last waypoint clears the path.
        /// </summary>
        public void MoveAuto()
        {
            if (this.autoPath != null && this.autoPath.Count > 0)
            {
                if (this.curCycleID == 1 || this.curCycleID == 0 || this.moveInAction == true)
                {
                    if (!IsMove())
                    {
                        return;
                    }
                    int[] node = (int[])this.autoPath[this.pathIndex];
                    int targetX = node[0];
                    int targetY = node[1];
                    bool arrived = MovePath(targetX, targetY);
                    // Counts calls without a position change. On the third such call in a row the
                    // waypoint counts as reached, so a blocked actor moves on.
                    if (this.lastX == this.worldX && this.lastY == this.worldY)
                    {
                        this.stuckCount++;
                        if (this.stuckCount > 2)
                        {
                            arrived = true;
                        }
                    }
                    else
                    {
                        this.stuckCount = 0;
                    }
                    if (this.lastX != this.worldX)
                    {
                        this.lastX = this.worldX;
                    }
                    if (this.lastY != this.worldY)
                    {
                        this.lastY = this.worldY;
                    }
                    if (arrived == true)
                    {
                        this.pathIndex++;
                        if (this.pathIndex >= this.autoPath.Count)
                        {
                            this.pathIndex = 0;
                            this.autoPath.Clear();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stops auto movement, creating the list if needed, and rewinds to the first waypoint.
        /// </summary>
        public void AutoMoveStop()
        {
            if (this.autoPath == null)
            {
                this.autoPath = new ArrayList();
            }
            this.autoPath.Clear();
            this.pathIndex = 0;
        }

        /// <summary>
        /// Enemies can trigger touch scripts only while standing or walking and not held. Every
        /// other type always can.
        /// </summary>
        public bool IsAction()
        {
            if (this.type == TypeEnemy)
            {
                if (this.curCycleID == 0 || this.curCycleID == 1)
                {
                    if (!this.isHeld)
                    {
                        return true;
                    }
                }
            }
            else
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Faces toward faceTargetX: dir 2 (+x) when it lies to the right, otherwise 3. SetDir may
        /// reverse this under effect 9.
        /// </summary>
        public void setdirlr()
        {
            if (this.worldX < this.faceTargetX)
            {
                SetDir(2);
            }
            else
            {
                SetDir(3);
            }
        }

        /// <summary>
        /// Steps once toward the target and returns true when no axis needed a move. It always sets
        /// walk, and standing on arrival. roleId 0 moves through MoveMapAndRole in the swapped
        /// codes; other actors move through Move.
        /// </summary>
        public bool MovePath(int targetX, int targetY)
        {
            bool moveUp = true;
            bool moveDown = true;
            bool moveRight = true;
            bool moveLeft = true;
            this.state = 1;
            int step = GetSpeed();
            // Vertically, the target counts as reached when it is within one step either way. For
            // example, with step 4, worldY 100 and targetY 102 nothing moves.
            if (this.worldY + step < targetY)
            {
                if (this.roleId == 0)
                {
                    Win.instance.MoveMapAndRole(this, 0, false);
                }
                else
                {
                    Move(1);
                }
            }
            else
            {
                moveDown = false;
            }
            if (this.worldY - step > targetY)
            {
                if (this.roleId == 0)
                {
                    Win.instance.MoveMapAndRole(this, 1, false);
                }
                else
                {
                    Move(0);
                }
            }
            else
            {
                moveUp = false;
            }
            // Horizontally, +x is taken whenever worldX is below the target, and -x only when more
            // than a step past it. With step 4, worldX 104 and target 102, neither moves.
            if (this.worldX < targetX)
            {
                if (this.roleId == 0)
                {
                    Win.instance.MoveMapAndRole(this, 2, false);
                    SetDir(2);
                }
                else
                {
                    Move(3);
                }
            }
            else
            {
                moveRight = false;
            }
            if (this.worldX - step > targetX)
            {
                if (this.roleId == 0)
                {
                    Win.instance.MoveMapAndRole(this, 3, false);
                    SetDir(3);
                }
                else
                {
                    Move(2);
                }
            }
            else
            {
                moveLeft = false;
            }
            // Actors other than roleId 0 turn toward faceTargetX after moving. roleId 0 set its
            // facing above while moving sideways.
            if (this.roleId != 0)
            {
                setdirlr();
            }
            // Arrival returns the actor to standing.
            if (moveRight == false && moveLeft == false && moveUp == false && moveDown == false)
            {
                this.state = 0;
                return true;
            }
            return false;
        }
    }
}
