/*
 * Checks that the enemy count drawn for a level stays within that level's range, that the boss HP
 * follows it, and that a drawn count stays fixed across a level change until DeleteKeyEnemy is
 * called.
 */
using UnityEngine;
using Xunit;

public class GameManagerTests
{
    [Theory]
    [InlineData(1, 3, 4)]
    [InlineData(3, 4, 5)]
    [InlineData(7, 5, 8)]
    [InlineData(15, 7, 9)]
    [InlineData(37, 9, 13)]
    public void EnemyCountRangesByLevelAndBossHpFollows(int level, int min, int max)
    {
        using (new Play())
        {
            GameManager manager = GameManager.instance;
            manager.Level = level;
            for (int i = 0; i < 60; i++)
            {
                manager.DeleteKeyEnemy();
                int count = manager.GetEnemyCount();
                Assert.InRange(count, min, max);
                // Example: level 15 with a count of 11 gives 15 + 1 * 10 + 5 * 2 = 35, while a
                // count below 11 gives 15 + 15 = 30.
                int expectedHp = count < 11 ? 15 + level : 15 + level / 10 * 10 + level % 10 * 2;
                Assert.Equal(expectedHp, manager.HpBoss);
            }
        }
    }

    [Fact]
    public void EnemyCountIsKeptUntilItsKeyIsDeleted()
    {
        using (new Play())
        {
            GameManager manager = GameManager.instance;
            int count = manager.GetEnemyCount();
            manager.Level = 40;
            Assert.Equal(count, manager.GetEnemyCount());
        }
    }
}
