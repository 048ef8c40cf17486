using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

public class RegistrationTests
{
  [Fact]
  public void SavedUsersReadBackAndAMissingOrEmptyFileGivesNull()
  {
    using (var w = new World())
    {
      // A fresh folder has no user file yet, so ReadFile gives null.
      Assert.Null(FileManager.Current.ReadFile());
      FileManager.Current.WriteFile(new List<UserInfoRegister>
      {
        new UserInfoRegister { FullName = "Ann", Email = "ann@mail.example", Phone = "0123", ShareStory = "Chia sẻ", Image = "AAEC" },
        new UserInfoRegister { FullName = "Bob" },
      });
      var users = FileManager.Current.ReadFile();
      Assert.Equal(2, users.Count);
      Assert.Equal(new[] { "Ann", "ann@mail.example", "0123", "Chia sẻ", "AAEC" },
        new[] { users[0].FullName, users[0].Email, users[0].Phone, users[0].ShareStory, users[0].Image });
      // The second user, saved with only a name, still reads back as its own entry.
      Assert.Equal("Bob", users[1].FullName);
      // An empty file reads as null, the same as a missing one.
      File.WriteAllText(Untils.GetFilePathFromDevice("userInfo"), "");
      Assert.Null(FileManager.Current.ReadFile());
    }
  }

  [Fact]
  public void SendWithAFieldEmptySendsNothingAndStays()
  {
    using (var w = new World())
    {
      w.ToRegistration();
      // Only two values are given, so the phone row stays empty. Send then stays on the
      // registration screen and stores nothing at the service.
      w.Register("Ann", "ann@mail.example");
      Assert.True(w.Scene.Registration.IsShowing);
      Assert.Empty(Directory.GetFiles(Path.Combine(w.Folder, "promo")));
    }
  }

  [Fact]
  public void SendStoresTheEntryAtTheServiceSavesItAndTheNextLoadPrefillsIt()
  {
    using (var w = new World())
    {
      w.ToRegistration();
      w.Register("Ann", "ann@mail.example", "0123");
      Assert.True(w.Scene.End.IsShowing);
      string promo = Path.Combine(w.Folder, "promo");
      // The service files each entry under its id, with the data in 1.xml and the photo in 1.jpg.
      // The photo is 1920 wide because it is the 1080x1920 shot turned a quarter.
      Assert.Contains("<FullName>Ann</FullName>", File.ReadAllText(Path.Combine(promo, "1.xml")));
      var photo = new Texture2D(1, 1);
      Assert.True(photo.LoadImage(File.ReadAllBytes(Path.Combine(promo, "1.jpg"))));
      Assert.Equal(1920, photo.width);
      Assert.Equal("0123", FileManager.Current.ReadFile()[0].Phone);
      // Reloading the screen prefills the fields from the saved entry, so the email appears as a
      // text field.
      w.Scene.Registration.Load();
      EngineHost.RunFrame();
      Assert.Contains(EngineHost.Draws, d => d.Kind == "textfield" && d.Name == "ann@mail.example");
    }
  }

  [Fact]
  public void SendWithTheServiceDownStays()
  {
    using (var w = new World())
    {
      w.ToRegistration();
      // With the service stopped, Send logs a register error, stays on the screen and saves
      // nothing to the device.
      w.Service.Dispose();
      w.Register("Ann", "ann@mail.example", "0123");
      Assert.True(w.Scene.Registration.IsShowing);
      Assert.Contains(EngineHost.Printed, line => line.StartsWith("Log: ==== register error"));
      Assert.Null(FileManager.Current.ReadFile());
    }
  }

  [Fact]
  public void RegisterAsyncRaisesRegisterCompletedWithTheId()
  {
    using (var w = new World())
    {
      var service = new WEBSERVICE_CI { Url = w.Service.Url };
      string id = null;
      var done = new ManualResetEvent(false);
      // The completed event fires off the test thread, so the test waits up to 10 s on the event.
      // The first stored entry gets id "1".
      service.registerCompleted += (sender, e) => { id = e.Result; done.Set(); };
      service.registerAsync(GenericSerializer<UserInfoRegister>.SerializeToString(new UserInfoRegister { FullName = "Ann" }));
      Assert.True(done.WaitOne(10000));
      Assert.Equal("1", id);
    }
  }
}
