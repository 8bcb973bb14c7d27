// Тип персонажа: от него зависит поведение ИИ и урон
public enum HumanType { Player, Pedestrian, Cop, Bandit }
