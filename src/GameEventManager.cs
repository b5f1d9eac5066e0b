using UnityEngine;

/// <summary>
/// Static hub for game-wide events; subscribers are never removed here, so handlers from destroyed
/// objects stay attached until they unsubscribe themselves.
/// </summary>
public static class GameEventManager {
	//объявляем пользовательские события
	public delegate void GameEvent();
    public delegate void GameEventArguments( int argument );
	public static event GameEvent GameStart, GameOverWin, GameOverLose, GameMenu, GameMenuArtefacts, GameUpgradeMenu; 
    public static event GameEvent GameReklama, GameReklamaEnd, GameNextWave, GameLoseScientist, GameTakeArt;

    public static event GameEventArguments CoinsSend;




    /// <summary>
    /// This one raises no event; restarting goes through TriggerGameStart.
    /// </summary>
    public static void ButtonRestart()
    {
        
    }

	//триггер события GameLoseScientist - проигрывается учеными
	public static void TriggerGameLoseScientist(){
		// The null check is needed because raising an event with no subscribers throws a
		// NullReferenceException.
		if (GameLoseScientist != null) {
			GameLoseScientist ();
		}
	}


	//триггер события GameTakeArt - взять артефакт
	public static void TriggerGameTakeArt(){
		if (GameTakeArt != null) {
			GameTakeArt ();
		}
	}

	/// <summary>
	/// Every subscriber receives the same coin amount; zero or negative values are passed through
	/// unchanged.
	/// </summary>
	public static void TriggerCoinsSend( int coins ){
		if( CoinsSend != null ){
            CoinsSend( coins );
		} 
	}


	//триггер события GameReklamaEnd 
	public static void TriggerGameReklamaEnd(){
		if (GameReklamaEnd != null) {
			GameReklamaEnd ();
		}
	}

	//триггер события GameReklama 
	public static void TriggerGameReklama(){
		if (GameReklama != null) {
			GameReklama ();
		}
	}

	//триггер события GameNextWave 
	public static void TriggerGameNextWave(){
		if (GameNextWave != null) {
			GameNextWave ();
		}
	}

	//триггер события GameUpgradeMenu
	public static void TriggerGameUpgradeMenu(){
		if (GameUpgradeMenu != null) {
			GameUpgradeMenu ();
		}
	}

	//триггер события GameMenuArtefacts
	public static void TriggerGameMenuArtefacts(){
		if (GameMenuArtefacts != null) {
			GameMenuArtefacts ();
		}
	}

	//триггер события GameStart - проигрывается в начале игры, осуществляет подготовку
	public static void TriggerGameStart(){
		if (GameStart != null) {
			GameStart ();
		}
	}

	//триггер события GameOverWin - проигрывается в случае победы
	public static void TriggerGameOverWin(){
		if (GameOverWin != null) {
			GameOverWin ();
		}
	}

	//триггер события GameOverLose - проигрывается в случае проигрыша
	public static void TriggerGameOverLose(){
		if (GameOverLose != null) {
			GameOverLose ();
		}
	}

	//триггер события GameMenu - проигрывается в случае вызова меню
	public static void TriggerGameMenu(){
		if (GameMenu != null) {
			GameMenu ();
		}
	}
}
