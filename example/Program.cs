// The start: does the Android host's part. It sets the phone stand-in going and loads the app on
// it, as MainActivity's LoadApplication(new App()) would; an optional first argument is the
// server's address.
if (args.Length > 0)
    GallaTra.App._BaseApiUrl = args[0];
using var phone = new PhoneStandIn.Phone();
phone.Output += System.Console.WriteLine;
phone.Start(() => new GallaTra.App());
PhoneStandIn.Commands.Run(phone, System.Console.In, System.Console.Out);
