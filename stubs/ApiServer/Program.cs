// Stand-in for the institute's Web API server: serves every address that the app reaches through
// ApiServices from an in-memory store loaded from data.json (or --data PATH).
ApiServer.Server.Create(args).Run();
