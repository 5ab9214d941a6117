/* Stand-in for the game client, not the game: it logs in as the account that
   QLTK gives, reports its gold each second, takes what happens in the game from
   <account>.txt and carries out the trades that QLTK orders. */
#include <arpa/inet.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

int main(int argc, char **argv)
{
	char acc[256], uni[64], map[64] = "Nhà", file[300], line[512], buf[4096], p[64];
	long thoi = 0, vang = 0, a, b;
	int s = socket(AF_INET, SOCK_STREAM, 0), n, len = 0, pid = getpid();
	time_t last = 0;
	struct sockaddr_in addr = { AF_INET };
	if (argc < 3)
		return 1;
	addr.sin_port = htons(atoi(argv[1]));
	addr.sin_addr.s_addr = htonl(INADDR_LOOPBACK);
	if (sscanf(argv[2], "%255[^|]|%*[^|]|%63[^|]", acc, uni) != 2 || connect(s, (struct sockaddr *)&addr, sizeof addr))
		return 1;
	snprintf(file, sizeof file, "%s.txt", acc);
	for (;;) {
		fd_set set;
		struct timeval tv = { 1, 0 };
		FD_ZERO(&set);
		FD_SET(s, &set);
		if (select(s + 1, &set, 0, 0, &tv) > 0) {
			if ((n = recv(s, buf + len, sizeof buf - 1 - len, 0)) <= 0)
				return 0;
			buf[len += n] = 0;
			for (char *end; (end = strchr(buf, '\n')); memmove(buf, end + 1, (len -= end + 1 - buf) + 1))
				if (sscanf(buf, "rut|%63[^|]|%ld|%ld", p, &a, &b) == 3) {
					thoi -= a;
					vang -= b;
					printf("%s: giao %ld thỏi, %ld vàng cho %s\n", acc, a, b, p);
					fflush(stdout);
				}
		}
		if (time(0) == last)
			continue;
		last = time(0);
		FILE *f = fopen(file, "r");
		while (f && fgets(line, sizeof line, f)) {
			if (sscanf(line, "nap|%63[^|]|%ld|%ld", p, &a, &b) == 3) {
				thoi += a;
				vang += b;
				dprintf(s, "%d|nap|%s|%s|%ld|%ld\n", pid, uni, p, a, b);
			} else if (sscanf(line, "kq|%63[^|]|%ld", p, &a) == 2)
				dprintf(s, "%d|kq|%s|%ld\n", pid, p, a);
			else
				sscanf(line, "map|%63[^\r\n]", map);
		}
		if (f) {
			fclose(f);
			remove(file);
		}
		dprintf(s, "%d|info|%s|%s|%ld|%ld\n", pid, acc, map, thoi, vang);
	}
}
