// Состояние бандита (AI_Bandit)
public enum CharacterActionStates { idle, patrol, attack }
