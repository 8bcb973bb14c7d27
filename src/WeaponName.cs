// Оружие NPC под управлением AICharacterControl
public enum WeaponName { knucle, pistol }
