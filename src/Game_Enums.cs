/// <summary>
/// Shared values: game phases, hero and enemy states, facing direction, speakers and event actions.
/// </summary>
public enum GameState { Ready, Play, Pause, Event, End, End_Possible, GameOver, Tutorial }

public enum PlayerState { Normal, Play }

public enum EnemyState { Move, Attack, Die }

public enum CH_Direction { Left, Right }

public enum Speaker { Swordman, Wizard, Crystal, Box, Both }

public enum Event_Action { None, Jump, JumpJump, Attack, Hurt, Die, Charge }
