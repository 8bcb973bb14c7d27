// Оружие бандита (AI_Bandit)
public enum CharacterWeapon { knucle, pistol }
