// The start: does the Android host's part. It sets the phone stand-in going and loads the app on
// it, as MainActivity's LoadApplication(new App()) would; an optional first argument is the
// server's address. The secure storage is kept in GallaTra/secure-storage.json in the user's local
// application data folder, as a phone keeps it across starts.
if (args.Length > 0)
    GallaTra.App._BaseApiUrl = args[0];
Xamarin.Essentials.PhoneDevice.KeepStorageIn(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "GallaTra", "secure-storage.json"));
using var phone = new PhoneStandIn.Phone();
phone.Output += System.Console.WriteLine;
phone.Start(() => new GallaTra.App());
PhoneStandIn.Commands.Run(phone, System.Console.In, System.Console.Out);
