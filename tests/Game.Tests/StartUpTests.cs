/*
 * Checks that a first start with no saves writes the save files and opens the Dialog scene, and
 * that values changed and saved through three separate save calls come back after a restart, which
 * then opens ScenaPrincipal instead.
 */
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class StartUpTests
    {
        [Fact]
        public void FirstStartWritesTheSavesAndTheNextStartLoadsThem()
        {
            using (var game = new TestGame().Start())
            {
                Assert.Equal("Dialog", SceneManager.GetActiveScene().name);
                Assert.True(System.IO.File.Exists(game.File("calnerel.vertex.u")));
                Assert.True(System.IO.File.Exists(game.File("calnerel.vertex.a")));
                Assert.True(System.IO.File.Exists(game.File("save/001")));
                Assert.True(System.IO.File.Exists(game.File("save/002")));
                // A fresh user starts with 500 coins and one ring.
                Assert.Equal(500, (int)DataStore1.dataUser.recursos.monedas);
                Assert.Single(DataStore1.dataUser.data_ring_pay);

                DataStore1.dataUser.SetNick("Tester");
                DataStore1.dataUser.recursos.monedas = 77;
                DataStore1.SaveDataUser();
                DataStore1.dataApp.levelGraphic = 3;
                DataStore1.SaveDataApp();
                // The survival data has its own save call, separate from the user and app saves.
                DataGame.DataStore2.SurvivalDataDB.listSurvivalInfo.CreateInfo("s1");
                IOJson.Save(DataGame.DataStore2.SurvivalDataDB);

                game.Start();
                Assert.Equal("ScenaPrincipal", SceneManager.GetActiveScene().name);
                Assert.Equal("Tester", DataStore1.dataUser.GetNick());
                Assert.Equal(77, (int)DataStore1.dataUser.recursos.monedas);
                Assert.Equal(3, DataStore1.dataApp.levelGraphic);
                // After the reload, the progress stored for "s1" is read back as 0.
                Assert.Equal(0, DataGame.DataStore2.SurvivalDataDB.listSurvivalInfo.GetEventReached("s1"));
            }
        }
    }
}
